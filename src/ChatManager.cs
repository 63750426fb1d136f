/*
 * Lays out a flowing chat block of text, images and animated faces inside ChatGrid. Each Append
 * creates an element whose SetPos reads the shared cursor, Row and LastPosX, and advances
 * LastPosX. With m_multiline on, the element's DealMoreElement then wraps through NewLine, which
 * bumps Row, grows the grid's height and starts a new ChatData line. AllChatElements keeps every
 * element in order for relayout, while AllLines groups them by line so the oldest line can be
 * destroyed and the rest shifted up once MaxLine is reached. Init must run before appending so
 * ChatGrid is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ChatManager : MonoBehaviour
{

    /// <summary>
    /// 文本区域
    /// </summary>
    public Transform ChatGrid;

    /// <summary>
    /// 元素之间的行间距
    /// </summary>
    public float MultilineHeight = 30;

    public float MultilineHeightOffset = 0;
    /// <summary>
    /// 所有元素
    /// </summary>
    private List<ChatElement> AllChatElements = new List<ChatElement>();
    /// <summary>
    /// 逻辑行数据集合
    /// </summary>
    private List<ChatData> allLines = new List<ChatData>();

    /// <summary>
    /// Never returns an empty list: a first line is created on demand, so AllLines[AllLines.Count -
    /// 1] is always valid.
    /// </summary>
    private List<ChatData> AllLines
    {
        get
        {
            if (allLines.Count == 0)
            {
                allLines.Add(new ChatData());
            }
            return allLines;
        }
    }
    /// <summary>
    /// 当前行
    /// </summary>
    [SerializeField]
    private int row = 0;
    /// <summary>
    /// Zero-based row the next element goes on; element y is Row * -MultilineHeight - Top.
    /// </summary>
    public int Row
    {
        set
        {
            row = value;
        }
        get
        {
            return row;
        }
    }

    /// <summary>
    /// 前一个元素的最右边
    /// </summary>
    [SerializeField]
    private float lastPosX = 0;

    /// <summary>
    /// Right edge of the last placed element on the current row; NewLine and relayouts reset it to
    /// 0.
    /// </summary>
    public float LastPosX
    {
        set
        {
            lastPosX = value;
        }
        get
        {
            return lastPosX;
        }
    }
    /// <summary>
    /// 顶部偏移
    /// </summary>
    public float Top = 10;

    /// <summary>
    /// 底部偏移
    /// </summary>
    public float Bottom = 10;

    /// <summary>
    /// 逻辑航最大值
    /// </summary>
    private int MaxLine = 50;

    public delegate Sprite LoadFunction(string folder, string filename);
    /// <summary>
    /// Set by Init, defaulting to ResourceManager.LoadSpriteFromResources.
    /// </summary>
    public LoadFunction _LoadFunction;

    /// <summary>
    /// 设置是否多行显示
    /// </summary>
    public bool m_multiline = true;

    /// <summary>
    /// 初始化文本大小框
    /// </summary>
    public void Init(LoadFunction LoadFunction = null)
    {

        _LoadFunction = LoadFunction;
        if (LoadFunction == null)
        {
            _LoadFunction = (string f, string n) =>
            {
                return ResourceManager.LoadSpriteFromResources(f , n);
            };
        }
        // Without an assigned grid the manager lays out inside its own transform, which must then
        // be a RectTransform.
        if (ChatGrid == null)
        {
            ChatGrid = transform;
        }
    }

    /// <summary>
    /// Same as Init, but also chooses whether appended elements wrap. With multiline false,
    /// DealMoreElement is not called on append, so lines can run past the grid width.
    /// </summary>
    public void Init(bool multiline, LoadFunction LoadFunction = null)
    {
        m_multiline = multiline;
        _LoadFunction = LoadFunction;
        if (LoadFunction == null)
        {
            _LoadFunction = (string f, string n) =>
            {
                return ResourceManager.LoadSpriteFromResources(f, n);
            };
        }
        if (ChatGrid == null)
        {
            ChatGrid = transform;
        }
    }
    /// <summary>
    /// 重新设置所有Buffer属性
    /// </summary>
    public void UpdateChatElement()
    {
        // Walks backward so removals don't shift indices not yet visited, and drops a null whose
        // predecessor is also null: [A, null, null, B] becomes [A, null, B]. Index 0 is never
        // removed.
        for (int i = AllChatElements.Count - 1; i >= 0; i--)
        {
            if (i - 1 < 0)
            {
                continue;
            }
            if (AllChatElements[i] == null && AllChatElements[i - 1] == null)
            {
                AllChatElements.RemoveAt(i);
            }
        }
        // Re-lays every element from the top-left. A null entry acts as a line break.
        row = 0; lastPosX = 0;
        // The count is reread on each pass, so a text piece appended by a wrap during relayout is
        // placed in this same loop.
        for (int i = 0; i < AllChatElements.Count; i++)
        {
            if (AllChatElements[i] != null)
            {
                AllChatElements[i].SetPos();
                AllChatElements[i].DealMoreElement();
            }
            else
            {
                row++;
                LastPosX = 0;
            }
        }
    }


    void OnEnable()
    {
    }
    /// <summary>
    /// Waits 0.1 seconds, then relays every element as UpdateChatElement does, without collapsing
    /// nulls.
    /// </summary>
    System.Collections.IEnumerator UpdateData()
    {
        yield return new WaitForSeconds(0.1f);
        row = 0; lastPosX = 0;
        // The count is read once, so pieces appended by wraps during this pass are not visited.
        for (int i = 0, l = AllChatElements.Count; i < l; i++)
        {
            if (AllChatElements[i] != null)
            {
                AllChatElements[i].SetPos();
                AllChatElements[i].DealMoreElement();
            }
            else
            {
                row++;
                lastPosX = 0;
            }
        }
    }


    public ChatText Append(string text)
    {
        return Append(text , 20, "FFFFFF", false);
    }

    public ChatText Append(string text, int fontSize)
    {
        return Append(text, fontSize, "FFFFFF", false);
    }

    /// <summary>
    /// A non-positive fontsize falls back to 20. ChatText parses the string color as hex, so a
    /// malformed value throws here.
    /// </summary>
    public ChatText Append(string text, int fontsize, string color, bool underLine, LuaInterface.LuaFunction lf = null)
    {
        if (fontsize <= 0)
            fontsize = 20;
        ChatText chatText = new ChatText(this, text, color, fontsize, underLine, lf);
        chatText.Create();
        // Text is filed on the current line before DealMoreElement runs. A wrap keeps the head on
        // this line and appends the overflow as a new element after NewLine, so the overflow lands
        // on the next line.
        AllLines[AllLines.Count - 1].LineElements.Add(chatText);
        AllChatElements.Add(chatText);
        if (m_multiline)
        {
            chatText.DealMoreElement();
        }
        return chatText;
    }

    /// <summary>
    /// Same as the hex overload, but takes a Color directly.
    /// </summary>
    public ChatText Append(string text, int fontsize, Color color, bool underLine, LuaInterface.LuaFunction lf = null)
    {
        if (fontsize <= 0)
            fontsize = 20;
        ChatText chatText = new ChatText(this, text, color, fontsize, underLine, lf);
        chatText.Create();
        AllLines[AllLines.Count - 1].LineElements.Add(chatText);
        AllChatElements.Add(chatText);
        if (m_multiline)
        {
            chatText.DealMoreElement();
        }
        return chatText;
    }

    public ChatImage AppendImage(string folder, string fileName)
    {
        // Default size is 30 by 30.
        return AppendImage(folder, fileName, new Vector2(30, 30));
    }
    public ChatImage AppendImage(string folder, string fileName, Vector2 size , LuaInterface.LuaFunction lf = null)
    {
        ChatImage chatImage = new ChatImage(this, folder, fileName, size,lf);
        // Images wrap before they are filed, so one moved by NewLine is recorded on the new line;
        // AppendFace does the same.
        chatImage.Create();
        if (m_multiline)
        {
            chatImage.DealMoreElement();
        }
        AllChatElements.Add(chatImage);
        AllLines[AllLines.Count - 1].LineElements.Add(chatImage);
        return chatImage;
    }

    public ChatFace AppendFace(string folder, string fileName, float duration, Vector2 size, LuaInterface.LuaFunction lf = null)
    {
        ChatFace faceElement = new ChatFace(this, folder, fileName, duration, size, lf);
        faceElement.Create();
        if (m_multiline)
        {
            faceElement.DealMoreElement();
        }
        AllChatElements.Add(faceElement);
        AllLines[AllLines.Count - 1].LineElements.Add(faceElement);
        return faceElement;
    }

    /// <summary>
    /// 手动设置行宽
    /// 有可能出现行间距挤在一起的情况 
    /// 解决办法手动设置
    /// </summary>
    /// <param name="h"></param>
    public void SetMultilineHeight(float h)
    {
        MultilineHeight = h;
    }
    /// <summary>
    /// 02/添加表情动画 表情动画
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="fileName"></param>
    public void AppendAnimation(string folder , string fileName)
    {
    }
    /// <summary>
    /// 添加表情动画 表情动画
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="fileName"></param>
    /// <param name="size"></param>
    public void AppendAnimation(string folder, string fileName, Vector2 size)
    {
    }
    
    /// <summary>
    /// 换行
    /// </summary>
    public void NewLine()
    {
        // At the cap of 50 lines the oldest line is dropped first. RemoveFirstLine also lowers Row
        // by one, so Row stays level.
        if (AllLines.Count >= MaxLine)
        {
            RemoveFirstLine();
        }
        LastPosX = 0;
        Row += 1;
        RectTransform newRect = ChatGrid.transform as RectTransform;
        // Height covers Row + 1 rows plus both margins. With Row 2, MultilineHeight 30 and Top and
        // Bottom at 10, that is 30 * 3 + 20 = 110. Width is left as it was.
        newRect.sizeDelta = new Vector2(newRect.sizeDelta.x, MultilineHeight * (Row + 1) + (Top + Bottom));
        AllLines.Add(new ChatData());
    }

    /// <summary>
    /// 移除第一行数据
    /// </summary>
    public void RemoveFirstLine()
    {
        // Lowers the backing field directly, then destroys the first line's GameObjects and
        // removes them from AllChatElements.
        row--;
        foreach (var ele in AllLines[0].LineElements)
        {
            AllChatElements.Remove(ele);
            Destroy(ele.m_transform.gameObject);
        }
        AllLines.RemoveAt(0);
        // Every remaining element moves up one row, since y is negative downward. Grid height is
        // not shrunk here; NewLine recomputes it from Row right after.
        foreach (var ele in AllChatElements)
        {
            ele.myRect.anchoredPosition += new Vector2(0, MultilineHeight);
        }
        // Repeats until the line count falls below MaxLine.
        if (AllLines.Count >= MaxLine)
        {
            RemoveFirstLine();
        }
    }
    /// <summary>
    /// 每一行的数据
    /// </summary>
    public class ChatData
    {
        /// <summary>
        /// Elements placed on one line, destroyed together by RemoveFirstLine.
        /// </summary>
        public List<ChatElement> LineElements = new List<ChatElement>();
    }
}
