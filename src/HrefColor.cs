/*
 * Pairs an href name with a colour, white by default, in an inspector-editable array.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using System;

[Serializable]
public class HrefColorData
{
    public string hrefName;
    public Color _hrefColor = Color.white;
}
public class HrefColor : MonoBehaviour
{
    public HrefColorData[] hrefColors;
}
