/*
 * Runs a Lua callback on a click on this object, then removes the component. AddEvent releases any
 * earlier callback before storing the new one, and a callback is disposed after its single call.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuideEvent : MonoBehaviour, IPointerClickHandler
{
    private LuaFunction luaFunction;

    public void AddEvent(LuaFunction lf)
    {
        if (luaFunction != null)
            luaFunction.Dispose();
        luaFunction = lf;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
         
        if (luaFunction != null)
        {
            luaFunction.Call();
            luaFunction.Dispose();
            luaFunction = null;
        }
        Destroy(this);
    }

    // A callback that no click ran is released with the component.
    void OnDestroy()
    {
        if (luaFunction != null)
            luaFunction.Dispose();
    }
}
