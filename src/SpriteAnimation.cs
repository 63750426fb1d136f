/*
 * Shows frames on this object's SpriteRenderer, or failing that its Image, at fps frames per
 * second once isStart is set by playOnStart or Play. After the last frame a looping animation
 * wraps to frame 0 and, when interval is positive, holds it for interval seconds before the usual
 * frame time; a non-looping one stops on the last frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画组件，适用于挂在在具有Image或者SpriteRender
/// </summary>
[System.Serializable]
public class SpriteAnimation : MonoBehaviour
{
    public Sprite[] frames; //序列帧数组
    public float fps; //帧率
    public float interval; //帧间间隔
    public bool isLoop; //是否循环，若不循环则播放一次后停止

    public bool playOnStart;
    public bool isStart;
    private SpriteRenderer spriteRenderer = null; //SpriteRender
    private float timer;    //动画播放定时器
    private float time;	    //单帧播放时长
    private int index;	    //播放帧数顺序
    private bool waiting;
    private Image image;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        image = GetComponent<Image>();

        time = 1.0f / fps;

        if (playOnStart)
        {
            isStart = true;
        }
    }

    void Update()
    {

        if (!isStart) return;
        // fps can be set after Start (from Lua), so the frame time follows it.
        time = 1.0f / fps;
        timer += Time.deltaTime;
        if (waiting)
        {
            if (timer >= interval)
            {
                timer = 0f;
                waiting = false;
            }
            else
            {
                return;
            }
        }
        if (timer >= time)
        {
            timer = 0;
            index++;
            // Example: 4 frames at fps 10 advance every 0.1 s through indices 1, 2 and 3, and the
            // next step wraps to 0.
            if (index >= frames.Length)
            {
                index = 0;
                if (!isLoop)
                {
                    //整个播放过程结束
                    isStart = false;
                    timer = 0;
                    return;
                }
                if (interval > 0) waiting = true;
            }
            if (spriteRenderer != null) spriteRenderer.sprite = frames[index];
            else if (image != null) image.sprite = frames[index];
        }
    }

    /// <summary>
    /// Shows frame 0 at once but leaves index and timer as they were, so the next advance goes to
    /// index + 1 from where the last run left off.
    /// </summary>
    public void Play()
    {
        isStart = true;

        if (spriteRenderer != null) spriteRenderer.sprite = frames[0];
        else if (image != null) image.sprite = frames[0];
    }
}
