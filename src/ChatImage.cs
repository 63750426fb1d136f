/*
 * Places one static sprite in a ChatManager's left-to-right layout. Create loads the sprite, sizes
 * it, attaches any Lua click callback and positions it at the manager's cursor, advancing that
 * cursor past it; DealMoreElement moves it to the next row when it passes the grid's width.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
public class ChatImage : ChatElement
{
    /// <summary>
    /// 图片文件夹
    /// </summary>
    private string folder;
    /// <summary>
    /// 图片文件名
    /// </summary>
    private string fileName;
    /// <summary>
    /// 图片大小
    /// </summary>
    private Vector2 size;
    private LuaFunction luaFunction;
    private Image cuElement;

    /// <summary>
    /// A null lf leaves the image with no click handler.
    /// </summary>
    public ChatImage(ChatManager chatManager, string folder, string fileName, Vector2 size, LuaFunction lf = null)
        : base(chatManager)
    {
        this.folder = folder;
        this.fileName = fileName;
        this.size = size;
        this.luaFunction = lf;
    }

    /// <summary>
    /// An existing OnClickEvent is reused, so repeated calls stack listeners on one component;
    /// cuElement must exist first.
    /// </summary>
    public void AddOnClick(LuaFunction lf)
    {
        if (lf != null)
        {
            OnClickEvent oce = cuElement.gameObject.GetComponent<OnClickEvent>();
            if (oce != null)
            {
                oce.AddListeners(delegate
                {
                    if (lf != null)
                    {
                        lf.Call();
                    }
                });
            }
            else
            {
                cuElement.gameObject.AddComponent<OnClickEvent>().AddListeners(delegate
                {
                    if (lf != null)
                    {
                        lf.Call();
                    }
                });
            }
        }
    }

    public override void SetPos()
    {
        // For example, Row 2, height 30 and Top 10 give y = -70.
        myRect.anchoredPosition = new Vector2(_chatManager.LastPosX, _chatManager.Row * -_chatManager.MultilineHeight - _chatManager.Top);
        // The cursor moves to this image's right edge, so x 40 and width 30 leave LastPosX at 70.
        _chatManager.LastPosX = myRect.anchoredPosition.x + myRect.sizeDelta.x;
    }


    public override void Create()
    {
        cuElement = CreateImage();
        // Uses the manager's loader, so ChatManager.Init must have run first.
        cuElement.sprite = _chatManager._LoadFunction(folder, fileName);
        // Size is set before SetPos, which reads sizeDelta to advance LastPosX.
        cuElement.rectTransform.sizeDelta = size;
        myRect = cuElement.transform as RectTransform;
        AddOnClick(luaFunction);
        SetPos();
    }

    public override void DealMoreElement()
    {
        // Images are moved whole to the next line, never split.
        if (myRect.anchoredPosition.x + myRect.sizeDelta.x > gridRect.sizeDelta.x)
        {
            _chatManager.NewLine();
            SetPos();
        }
    }
}
