/*
 * Chat element for an animated face. Create builds an AnimationFace sized to size, wires the
 * optional click callback, loads frames by name from AssetsManager and places the face at the
 * manager's cursor. DealMoreElement moves the whole face to a new line when it runs past the grid
 * width, since a face is not split.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
public class ChatFace : ChatElement
{
    /// <summary>
    /// 02/表情动画路径
    /// </summary>
    private string folder;
    /// <summary>
    /// 表情文件名
    /// </summary>
    private string fileName;

    private float duration;
    private AnimationFace cuElement;
    private Vector2 size;
    private LuaFunction luaFunction;

    /// <summary>
    /// fileName goes to AnimationFace.Init, whose ReFresh expects a '#' code such as "#012".
    /// </summary>
    public ChatFace(ChatManager chatManager, string folder, string name, float duration, Vector2 size, LuaFunction lf)
        : base(chatManager)
    {
        this.folder = folder;
        this.fileName = name;
        this.duration = duration;
        this.size = size;
        this.luaFunction = lf;
    }

    /// <summary>
    /// Reuses an OnClickEvent already on the face or adds one, then registers a call to lf.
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
        // y is Row times -MultilineHeight less the Top margin. LastPosX moves to the face's right
        // edge.
        myRect.anchoredPosition = new Vector2(_chatManager.LastPosX, _chatManager.Row * -_chatManager.MultilineHeight - _chatManager.Top);
        _chatManager.LastPosX = myRect.anchoredPosition.x + myRect.sizeDelta.x;
    }

    public override void Create()
    {
        // cuElement must exist before AddOnClick reads its GameObject, and myRect must be set
        // before SetPos, so this order is required.
        cuElement = CreateFaceImage();
        cuElement.rectTransform.sizeDelta = size;
        myRect = cuElement.transform as RectTransform;
        AddOnClick(luaFunction);
        // This loader ignores the folder argument and finds frames by name only.
        cuElement.Init(delegate(string x, string y)
        {
            return AssetsManager.Get().GetSprite(y);
        }, folder, fileName, duration);
        SetPos();
    }

    public override void DealMoreElement()
    {
        // After NewLine, SetPos puts the face at x 0 on the next row.
        if (myRect.anchoredPosition.x + myRect.sizeDelta.x > gridRect.sizeDelta.x)
        {
            _chatManager.NewLine();
            SetPos();
        }
    }
}
