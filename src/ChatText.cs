/*
 * Chat element for a run of styled text. Create builds a Text under the grid and places it at the
 * manager's cursor, sized to its preferred width. DealMoreElement splits text that runs past the
 * grid, keeps what fits, and hands the rest to ChatManager.Append on a new line, which wraps again
 * as needed. When underlined, an underline made of '_' characters is rebuilt as a child after each
 * wrap check.
 */
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
public class ChatText : ChatElement
{
    /// <summary>
    /// 文本内容
    /// </summary>
    protected string text;
    /// <summary>
    /// 文本颜色
    /// </summary>
    protected Color color;
    /// <summary>
    /// 文本大小
    /// </summary>
    protected int fontsize;
    /// <summary>
    /// 是否有下划线
    /// </summary>
    protected bool underLine;

    protected Text cuElement;

    protected LuaFunction luaFunction;

    /// <summary>
    /// 下划线
    /// </summary>
    protected GameObject underObj;

    /// <summary>
    /// Strips "0x" and '#', then reads RRGGBB, plus AA only when eight hex digits remain; alpha is
    /// 255 otherwise. "#FF8000" gives (255, 128, 0, 255). Fewer than six digits make Substring
    /// throw, and non-hex digits make byte.Parse throw.
    /// </summary>
    public static Color hexToColor(string hex)
    {
        hex = hex.Replace("0x", "");//in case the string is formatted 0xFFFFFF
        hex = hex.Replace("#", "");//in case the string is formatted #FFFFFF
        byte a = 255;//assume fully visible unless specified in hex
        byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        //Only use alpha if the string has enough characters
        if (hex.Length == 8)
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// 文本元素
    /// </summary>
    /// <param name="chatManager">管理类</param>
    /// <param name="text">文本内容</param>
    /// <param name="color">文本颜色</param>
    /// <param name="fontSize">文本大小</param>
    /// <param name="underLine">是否有下划线</param>
    public ChatText(ChatManager chatManager, string text, string col, int fontSize = 20, bool underLine = false, LuaFunction lf = null)
        : base(chatManager)
    {
        this.text = text;
        // Parsing here means an invalid hex string throws before Create runs.
        color = hexToColor(col);
        fontsize = fontSize;
        this.underLine = underLine;
        luaFunction = lf;
    }

    /// <summary>
    /// 文本元素
    /// </summary>
    /// <param name="chatManager">管理类</param>
    /// <param name="text">文本内容</param>
    /// <param name="color">文本颜色</param>
    /// <param name="fontSize">文本大小</param>
    /// <param name="underLine">是否有下划线</param>
    public ChatText(ChatManager chatManager, string text, Color col, int fontSize = 20, bool underLine = false, LuaFunction lf = null)
        : base(chatManager)
    {
        this.text = text;
        color = col;
        fontsize = fontSize;
        this.underLine = underLine;
        luaFunction = lf;
    }

    /// <summary>
    /// 在自己的基础设置自己的位置
    /// </summary>
    public override void SetPos()
    {
        // With Row 1, MultilineHeight 30 and Top 10, y is -40. Width is set to preferredWidth so
        // later checks and LastPosX use the real text width.
        myRect.anchoredPosition = new Vector2(_chatManager.LastPosX, _chatManager.Row * -_chatManager.MultilineHeight - _chatManager.Top);
        myRect.sizeDelta = new Vector2(cuElement.preferredWidth, myRect.sizeDelta.y);
        _chatManager.LastPosX = myRect.anchoredPosition.x + cuElement.preferredWidth;
    }
    /// <summary>
    /// 创建元素
    /// </summary>
    public override void Create()
    {
        Text chatText = CreateText();
        // cuElement must be set before AddOnClick reads its GameObject, and myRect before SetPos
        // runs.
        cuElement = chatText;
        chatText.text = text;
        chatText.color = color;
        chatText.fontSize = fontsize;
        // Overflow keeps text visible when the default rect is shorter than the font.
        chatText.verticalOverflow = VerticalWrapMode.Overflow;
        AddOnClick(luaFunction);
        myRect = chatText.transform as RectTransform;
        SetPos();
    }

    /// <summary>
    /// Reuses an existing OnClickEvent or adds one; each call registers another listener.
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

    /// <summary>
    /// 处理多个元素
    /// </summary>
    public override void DealMoreElement()
    {
        try
        {
            string cutText = "";
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            char[] chars = cuElement.text.ToCharArray();
            // Only text whose right edge passes the grid width is split.
            if (myRect.anchoredPosition.x + cuElement.preferredWidth > gridRect.sizeDelta.x)
            {
                cuElement.text = "";
                // A character is kept while the kept text still ends left of the grid edge. Once
                // one is cut, the kept width stops changing, so every later character is cut too,
                // giving one prefix and one suffix. At x 0 with a positive grid width the first
                // character is always kept, so each wrap makes progress.
                for (int i = 0; i < chars.Length; i++)
                {
                    if (cuElement.preferredWidth + myRect.anchoredPosition.x < gridRect.sizeDelta.x)
                    {
                        cuElement.text += chars[i].ToString();
                    }
                    else
                    {
                        cutText += chars[i].ToString();
                    }
                }
                myRect.sizeDelta = new Vector2(cuElement.preferredWidth, myRect.sizeDelta.y);
                // NewLine comes before Append so the remainder is created at x 0 on the next row;
                // Append then wraps it again if it still runs past the edge.
                _chatManager.NewLine();
                _chatManager.Append(cutText, fontsize, color, underLine, luaFunction);
            }
            // Drops the underline from an earlier call so relayouts don't stack copies.
            if (underObj != null)
            {
                GameObject.Destroy(underObj);
            }
            if (underLine)
            {
                // Copies the text element so the underline starts with its font size, colour and
                // outline, then turns the copy into the underline.
                Text underText = GameObject.Instantiate(cuElement);
                underObj = underText.gameObject;
                RectTransform underRect = underText.transform as RectTransform;
                underText.text = "_";
                underText.font = ResourceManager.LoadResourceFromLocal("font", "msyh") as Font;
                underRect.SetParent(myRect);
                underRect.localScale = scaleVector3;
                underRect.anchorMax = new Vector2(0, 0.5f);
                underRect.anchorMin = new Vector2(0, 0.5f);
                underRect.pivot = new Vector2(0, 0.5f);
                underRect.anchoredPosition3D = Vector3.zero;
                underText.alignByGeometry = false;
                // Turned off so the underline copy does not take clicks meant for the text.
                underText.raycastTarget = false;
                underText.horizontalOverflow = HorizontalWrapMode.Overflow;
                float underscoreWidth = underText.preferredWidth;
                float textWidth = cuElement.preferredWidth;
                // Repeats '_' until there are about as many as fit the text width: Round(textWidth
                // / underscoreWidth) in all, counting the one already set. For widths 100 and 10
                // that is 10 underscores.
                for (int i = (int)Mathf.Round(textWidth / underscoreWidth) , j = 1; j < i; j++)
                {
                    underText.text += "_";
                }

            }
        }
        catch (System.Exception ex)
        {

            // Errors are logged, and the element is left as far as it got.
            Debug.LogError(ex);
        }
    }
}
