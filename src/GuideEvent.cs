using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideEvent : MonoBehaviour, IPointerClickHandler
{
    private LuaFunction lff;

    public void AddEvent(LuaFunction lf)
    {
        if (lff != null)
            lff.Dispose();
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
            lff = null;
        }
        Destroy(this);
    }

    // A callback that no click ran is released with the component.
    void OnDestroy()
    {
        if (lff != null)
            lff.Dispose();
    }
}
