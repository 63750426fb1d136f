/*
 * Base for the pieces ChatManager lays out in ChatGrid. The Create helpers add a Text, Image or
 * AnimationFace under the grid with pivot and anchors at top-left. As a result, anchoredPosition
 * counts right from the left edge and down, as negative y, from the top. They record the new
 * transform in m_transform, which RemoveFirstLine later destroys. Subclasses set myRect, place
 * themselves in SetPos from the manager's Row and LastPosX cursor, and wrap in DealMoreElement.
 */
using UnityEngine;
using UnityEngine.UI;
public abstract class ChatElement
{
    protected ChatManager _chatManager;
    public Transform m_transform;
    public int cuRow;
    public int cuIndex;
    public RectTransform myRect;
    protected RectTransform gridRect;
    public abstract void SetPos();
    public abstract void Create();
    public abstract void DealMoreElement();
    protected Vector3 scaleVector3 = new Vector3(1, 1, 1);
    protected Vector2 pivotVector2 = new Vector2(0, 1);
    protected Vector2 anchorVector2 = new Vector2(0, 1);
    private Vector2 offsetVector2 = Vector2.zero;

    /// <summary>
    /// ChatGrid must already be a RectTransform here, since ChatManager.Init falls back to its own
    /// transform; otherwise gridRect is null.
    /// </summary>
    public ChatElement(ChatManager chatManager)
    {
        this._chatManager = chatManager;
        gridRect = chatManager.ChatGrid as RectTransform;
    }

    /// <summary>
    /// 在自己的基础上再次设置偏移
    /// </summary>
    public void SetOffset(Vector2 offsetVector2)
    {
        // Takes back the previous offset before adding the new one, so offsets replace rather than
        // add up: (5,0) then (2,0) leaves a net (2,0).
        myRect.anchoredPosition -= this.offsetVector2;
        this.offsetVector2 = offsetVector2;
        myRect.anchoredPosition += offsetVector2;
    }

    public Text CreateText()
    {
        GameObject chatText = DefaultControls.CreateText(new DefaultControls.Resources());
        RectTransform chatRtf = chatText.transform as RectTransform;
        chatRtf.SetParent(_chatManager.ChatGrid);
        chatRtf.localScale = scaleVector3;
        Text textML = chatText.GetComponent<Text>();
        textML.alignByGeometry = true;
        // Every text element gets the font loaded from the local "font" folder under "msyh".
        textML.font = ResourceManager.LoadResourceFromLocal("font", "msyh") as Font;
        chatRtf.pivot = pivotVector2;
        chatRtf.anchorMin = anchorVector2;
        chatRtf.anchorMax = anchorVector2;
        chatRtf.anchoredPosition3D = Vector3.zero;
        chatText.AddComponent<Outline>();
        m_transform = chatRtf;
        return textML;
    }

    public Image CreateImage()
    {
        GameObject imageObj = DefaultControls.CreateImage(new DefaultControls.Resources());
        RectTransform imageRtf = imageObj.transform as RectTransform;
        imageRtf.SetParent(_chatManager.ChatGrid);
        imageRtf.localScale = scaleVector3;
        Image im = imageObj.GetComponent<Image>();
        imageRtf.pivot = pivotVector2;
        imageRtf.anchorMin = anchorVector2;
        imageRtf.anchorMax = anchorVector2;
        imageRtf.anchoredPosition3D = Vector3.zero;
        m_transform = imageRtf;
        return im;
    }

    public AnimationFace CreateFaceImage()
    {
        GameObject animationImg = new GameObject();
        // The RectTransform is added before parenting so the object sits in the UI grid as a rect.
        animationImg.AddComponent<RectTransform>();
        RectTransform imageRtf = animationImg.transform as RectTransform;
        imageRtf.SetParent(_chatManager.ChatGrid);
        imageRtf.localScale = scaleVector3;
        AnimationFace im = animationImg.AddComponent<AnimationFace>();
        imageRtf.pivot = pivotVector2;
        imageRtf.anchorMin = anchorVector2;
        imageRtf.anchorMax = anchorVector2;
        imageRtf.anchoredPosition3D = Vector3.zero;
        m_transform = imageRtf;
        return im;
    }
}
