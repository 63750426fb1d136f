/*
 * Plays a frame-by-frame sprite animation on a UI Image. An Init method fills m_faces by calling a
 * loader with names built from a prefix plus a two-digit counter (01, 02, ...) until the loader
 * returns null. Update then cycles the sprite through that list, holding each frame for Duration
 * seconds. Init stores the loader and defers to ReFresh, which first turns a '#' code in FaceName
 * into a face name, while the Init2 overloads take the name as given.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LuaInterface;
/// <summary>
/// 播放动画图片
/// </summary>
public class AnimationFace : Image
{
    /// <summary>
    /// 图片动画名称
    /// </summary>
    public string FaceName = "";
    /// <summary>
    /// 播放一帧时间秒
    /// </summary>
    public float Duration = 0.2f;
    /// <summary>
    /// Seconds counted toward the next frame change; reset to 0 on each change.
    /// </summary>
    private float m_time = 0;
    /// <summary>
    /// Index of the next frame to show; Update wraps it to 0 past the end.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Passed as the first loader argument; loaders that look up by name alone ignore it.
    /// </summary>
    private string folder = null;
    /// <summary>
    /// Frames in play order. Update does nothing while this is empty.
    /// </summary>
    private List<Sprite> m_faces = new List<Sprite>();
    private bool isNativeSize = false;
    public delegate Sprite LoadFunction(string folder,string name);
    public LoadFunction _LoadFunction;
    /// <summary>
    /// Loads frames for the name's prefix: for "face1_1_01" the prefix is "face1_1_", and the
    /// loader is asked for "face1_1_01", "face1_1_02" and so on until it returns null. A null
    /// loadFunction falls back to ResourceManager.LoadSpriteFromResources. Frames are appended to
    /// m_faces without clearing it first.
    /// </summary>
    public void Init2(LoadFunction loadFunction , string folder, string name = "face1_1_01", float duration = 0.2f)
    {
        if (loadFunction == null)
        {
            loadFunction = (string x, string y) =>
            {
                return ResourceManager.LoadSpriteFromResources(x , y);
            };
        }
        FaceName = name;
        this._LoadFunction = loadFunction;
        this.folder = folder;
        Duration = duration;
        // The name needs at least two '_'-separated parts; with no '_' names[1] is out of range
        // and this throws.
        string[] names =FaceName.Split('_');
        string headName = names[0] + "_" + names[1] + "_";
        int i = 1;
        string numStr = "";
        while (true)
        {
            if (_LoadFunction != null)
            {
                // Pads single digits, so frame 3 is "03" while frame 12 stays "12".
                if (i < 10)
                {
                    numStr = "0" + i;
                }
                else
                {
                    numStr = i.ToString();
                }
                Sprite tempSprite =_LoadFunction(folder, headName + numStr);
                // The first missing frame ends the scan, so numbering must have no gaps; if 05 is
                // missing, 05 onward are dropped.
                if(tempSprite == null)
                {
                    break;
                }
                m_faces.Add(tempSprite);
                i++;
            }
        }
    }
    /// <summary>
    /// Same frame scan as the overload above, but sprites always come from AssetsManager by name,
    /// and folder is not used in the lookup.
    /// </summary>
    public void Init2(string folder, string name = "face1_1_01", float duration = 0.2f)
    {
        _LoadFunction = (string x, string y) =>
        {
            return AssetsManager.Get().GetSprite(y);
        };
        FaceName = name;
        this.folder = folder;
        Duration = duration;
        string[] names = FaceName.Split('_');
        string headName = names[0] + "_" + names[1] + "_";
        int i = 1;
        string numStr = "";
        while (true)
        {
            if (_LoadFunction != null)
            {
                if (i < 10)
                {
                    numStr = "0" + i;
                }
                else
                {
                    numStr = i.ToString();
                }
                Sprite tempSprite = _LoadFunction(folder, headName + numStr);
                if (tempSprite == null)
                {
                    break;
                }
                m_faces.Add(tempSprite);
                i++;
            }
        }
    }
    /// <summary>
    /// Stores the loader, defaulting to an AssetsManager lookup by name, and the settings, then
    /// lets ReFresh parse the name and load frames. The name must hold a '#' code for anything to
    /// load.
    /// </summary>
    public void Init(LoadFunction loadFunction,string folder,string name = "face1_1_01", float duration = 0.2f)
    {
        FaceName = name;
        this._LoadFunction = loadFunction;
        if (_LoadFunction == null)
        {
            _LoadFunction = (string x, string y) =>
            {
                return AssetsManager.Get().GetSprite(y);
            };
        }
        this.folder = folder;
        Duration = duration;
        ReFresh();
    }
    /// <summary>
    /// 刷新图片动画
    /// </summary>
    public void ReFresh()
    {

        // Clearing first means every early return below leaves the animation with no frames.
        m_faces.Clear();
        try
        {
            bool isKB = true;
            string name = FaceName;
            int beginIndex = 0;
            string num = "";
            string x = "1",z = "1";
            // Without a '#' the method ends here with m_faces empty, so a plain name such as the
            // default "face1_1_01" loads nothing.
            if ((beginIndex = name.IndexOf('#')) >= 0)
            {
                num = name.Substring(beginIndex + 1, 3);
            }
            else
            {
                return;
            }

            int value = 0;
            // The first digit plus one becomes the first name part, and all three digits read as a
            // number become the second. For "#012", x is "1" and z is "12" (leading zero dropped),
            // so FaceName becomes "face1_12_01" and frames face1_12_01, face1_12_02, ... are
            // loaded.
            if (int.TryParse(num.Substring(0, 1), out value))
            {
                x = (value + 1).ToString();
            }
            else
            {
                return;
            }

            if (int.TryParse(num.Substring(0, 3), out value))
            {
                z = value.ToString();
            }
            else
            {
                return;
            }
            if (isKB)
            {
                string quadTag = string.Format("<quad name=face{0}_{1}_01 size=35 width=1 />", x, z);
                // Also rewrites the GameObject's name, swapping the '#' code for a quad tag; a
                // name without that code is left as it was.
                this.name = this.name.Replace("#" + num, quadTag);
                FaceName = string.Format("face{0}_{1}_01", x, z);
            }
        }
        catch (System.Exception ex)
        {
            // After an exception (fewer than three characters after '#'), loading ends with no
            // frames, as for the other malformed names.
            Debug.Log("ssssssssssssssssssssssssssssssssssss");
            return;
        }
            
        
        string[] names = FaceName.Split('_');
        string headName = names[0] + "_" + names[1] + "_";
        int i = 1;
        string numStr = "";
        while (true)
        {
            if (_LoadFunction != null)
            {
                if (i < 10)
                {
                    numStr = "0" + i;
                }
                else
                {
                    numStr = i.ToString();
                }
                Sprite tempSprite = _LoadFunction(folder, headName + numStr);
                if (tempSprite == null)
                {
                    break;
                }
                m_faces.Add(tempSprite);
                i++;
            }
        }
    }
    void Update()
    {
        // Each frame is held until m_time reaches Duration. The frame that swaps resets the timer
        // without adding its delta time, so a frame lasts at least Duration.
        if (m_faces.Count > 0)
        {
            if (m_time < Duration)
            {
                m_time += Time.deltaTime;
            }
            else
            {
                // Checked before indexing, so an index left past the end of a list that ReFresh
                // shortened wraps to 0 instead of going out of range.
                if (!(m_index < m_faces.Count))
                {
                    m_index = 0;
                }
                // The first frame appears only after the first Duration has passed; until then the
                // Image keeps whatever sprite it already had.
                this.sprite = m_faces[m_index];
                m_index++;
                m_time = 0;
            }
        }
    }
}
