/*
 * Holds named sprites set in the Inspector and a list of masked words read from Lua config. Other
 * code reaches it through a lazily cached static instance. GetSprite serves AnimationFace and
 * ChatFace frames by name, and the two Validate methods mask listed words in text.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using LuaInterface;
[Serializable]
public class AssetsData
{
    public string name;
    public Sprite sprite;
}
public class AssetsManager : MonoBehaviour
{
    private string[] CSrcText;
    public List<AssetsData> a = new List<AssetsData>();
    private Dictionary<string, Sprite> m_sprites = new Dictionary<string, Sprite>();
    static AssetsManager m_instance;
    void Awake()
    {
        // Dictionary.Add throws on a duplicate or null name, so each entry in a needs its own
        // name.
        for (int i = 0; i < a.Count; i++)
        {
            m_sprites.Add(a[i].name , a[i].sprite);
        }
    }

    private string SrcText = null;
    private bool init = false;
    /// <summary>
    /// Reads the "pb" string of the Lua table "pb_conf" once, splits it on '|', and returns the
    /// cached pieces on later calls.
    /// </summary>
    public string[] GetCText()
    {
        if (!init)
        {

            init = true;
            SrcText = UnityDLL.LuaCustom.Lua.lua.GetTable("pb_conf" , true).GetStringField("pb");
            CSrcText = SrcText.Split('|');
        }
        return CSrcText;
    }
    /// <summary>
    /// Replaces each listed word with a single "*", in list order. With the words "ab|cd", the text
    /// "xabycd" becomes "x*y*". Empty and single-space entries are skipped.
    /// </summary>
    public string ValidateText(string t)
    {
        StringBuilder sb = new System.Text.StringBuilder(t);
        var arr = GetCText();
        Debug.Log("数组:"+arr);
        Debug.Log(arr.Length);
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] != string.Empty && arr[i] != " ")
            {
                sb.Replace(arr[i], "*");
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Returns true when masking changed the text, meaning it held at least one listed word.
    /// </summary>
    public bool ValidateTextBool(string t)
    {
        StringBuilder sb = new System.Text.StringBuilder(t);
        var arr = GetCText();
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] != string.Empty && arr[i] != " ")
            {
                sb.Replace(arr[i], "*");
            }
        }
        return !sb.ToString().Equals(t);
    }

    public Sprite GetSprite(string name)
    {
        if (m_sprites.ContainsKey(name))
        {
            return m_sprites[name];
        }
        else
            return null;
    }
    /// <summary>
    /// Finds the GameObject named "AssetsManager" on the first call and caches its component.
    /// </summary>
    public static AssetsManager Get()
    {
        if (m_instance == null)
        {
            m_instance = GameObject.Find("AssetsManager").GetComponent<AssetsManager>();
        }
        return m_instance;
    }
}
