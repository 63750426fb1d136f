using UnityEngine;

public class UVAnimation : MonoBehaviour
{
    /// <summary>
    /// X轴方向上的帧数
    /// </summary>
    public int countX = 4;
    /// <summary>
    /// Y轴方向上的帧数
    /// </summary>
    public int countY = 4;
    /// <summary>
    /// 滚动速度
    /// </summary>
    public float scrollSpeed = 5.0f;
    /// <summary>
    /// 内部变量，记录当前是X方向上第几帧
    /// </summary>
    float offsetX = 0f;
    /// <summary>
    /// 内部变量，记录当前是Y方向上第几帧
    /// </summary>
    float offsetY = 0f;
    /// <summary>
    /// 根据贴图数量计算的单帧图片所占的UV比例
    /// </summary>
    Vector2 singleTexSize;
    /// <summary>
    /// 使用该纹理动画的Renderer组件
    /// </summary>
    Renderer render;

    // Use this for initialization  
    void Start()
    {
        // countX and countY must be nonzero.
        singleTexSize = new Vector2(1.0f / countX, 1.0f / countY);
        render = GetComponent<Renderer>();
        // Reading material gives this renderer its own instance, so other objects sharing the
        // material do not scroll.
        render.material.mainTextureScale = singleTexSize;
    }

    Vector2 offset = new Vector2();
    // Update is called once per frame  
    void Update()
    {
        // streamPos is the frame number. Example: countX 4, countY 4, frame 6 gives x = 1.5 % 1 =
        // 0.5 and y = (6-2)/4/4 = 0.25. The cycle repeats every countX*countY frames.
        float streamPos = Mathf.Floor(Time.time * scrollSpeed);
        offsetX = ((streamPos) / countX) % 1;
        offsetY = ((streamPos - (streamPos % countX)) / countY / countX) % 1;

        offset.x = offsetX;
        offset.y = offsetY;
        render.material.SetTextureOffset("_MainTex", offset);
    }
}
