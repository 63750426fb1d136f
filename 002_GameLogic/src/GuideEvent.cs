using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideEvent : MonoBehaviour, IPointerClickHandler
{
    private LuaFunction lff;

    public void AddEvent(LuaFunction lf)
    {
        lff = lf;
    }

    /// <summary>
    /// One-shot: the first click runs the callback, releases it and removes this component.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
         
        if (lff != null)
        {
            lff.Call();
            lff.Dispose();
        }
        Destroy(this);
    }
}
