/*
 * Lua binding for PositionAnimation in ToLua's style. Register maps the Play overloads and every
 * public field to C# callbacks. Play picks its overload from the argument count and types. Each
 * field gets a getter and a setter that read the component from stack slot 1, convert the value
 * between Lua and C#, and report errors through toluaL_exception. Getters push one value and
 * return 1, and setters return 0.
 */
using System;
using LuaInterface;

public class GameLogic_Common_PositionAnimationWrap
{
    /// <summary>
    /// RegVar makes each field a Lua property: anim.Duration = 2 calls set_Duration with the
    /// component in slot 1 and 2 in slot 2, and reading anim.Duration calls get_Duration.
    /// </summary>
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(GameLogic.Common.PositionAnimation), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("Play", Play);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.RegVar("AutoPlay", get_AutoPlay, set_AutoPlay);
        L.RegVar("StartPos", get_StartPos, set_StartPos);
        L.RegVar("EndPos", get_EndPos, set_EndPos);
        L.RegVar("StartOffset", get_StartOffset, set_StartOffset);
        L.RegVar("EndOffset", get_EndOffset, set_EndOffset);
        L.RegVar("Duration", get_Duration, set_Duration);
        L.RegVar("m_Ease", get_m_Ease, set_m_Ease);
        L.RegVar("m_UseType", get_m_UseType, set_m_UseType);
        L.RegVar("m_AnimationCurve", get_m_AnimationCurve, set_m_AnimationCurve);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Play(IntPtr L)
    {
        try
        {
            // Overloads are told apart by stack size and types. One value means self alone, and
            // two means self plus a Lua function. Anything else, such as self plus a number,
            // raises the invalid-arguments error.
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes(L, 1, typeof(GameLogic.Common.PositionAnimation)))
            {
                GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)ToLua.ToObject(L, 1);
                obj.Play();
                return 0;
            }
            else if (count == 2 && TypeChecker.CheckTypes(L, 1, typeof(GameLogic.Common.PositionAnimation), typeof(LuaFunction)))
            {
                GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)ToLua.ToObject(L, 1);
                // The closure built in Play holds this LuaFunction and calls it when the tween
                // completes, well after this wrapper has returned.
                LuaFunction func = ToLua.ToLuaFunction(L, 2);
                obj.Play(func);
                return 0;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to method: GameLogic.Common.PositionAnimation.Play");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int op_Equality(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 2);
            // Both sides are cast to UnityEngine.Object so Unity's overloaded == is used, under
            // which a destroyed object equals null.
            UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
            UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
            bool equal = left == right;
            LuaDLL.lua_pushboolean(L, equal);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_AutoPlay(IntPtr L)
    {
        // o is declared outside the try so the catch can tell a nil self, where o stays null, from
        // a failure after the lookup, and pick the message to match.
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            bool ret = obj.AutoPlay;
            LuaDLL.lua_pushboolean(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index AutoPlay on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_StartPos(IntPtr L)
    {
        object o = null;

        try
        {
            // StartPos is only written by Play or the setter. Until Play runs it holds its
            // Inspector value, so reading it before Play returns that value, not the object's
            // current position.
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            UnityEngine.Vector3 ret = obj.StartPos;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index StartPos on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_EndPos(IntPtr L)
    {
        object o = null;

        try
        {
            // Tween_Pos reads EndPos as a local target and Tween_Move as a world target, so the
            // same vector means different places depending on m_UseType.
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            UnityEngine.Vector3 ret = obj.EndPos;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index EndPos on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_StartOffset(IntPtr L)
    {
        object o = null;

        try
        {
            // If slot 1 is nil, o stays null and the error reads "attempt to index StartOffset on
            // a nil value". A value of the wrong type fails the cast instead and reports that
            // exception's message.
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            UnityEngine.Vector3 ret = obj.StartOffset;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index StartOffset on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_EndOffset(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            UnityEngine.Vector3 ret = obj.EndOffset;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index EndOffset on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_Duration(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // Duration is a float that lua_pushnumber widens to a Lua number. 1.5 comes back
            // exactly, while 0.1 shows float rounding, about 0.100000001.
            float ret = obj.Duration;
            LuaDLL.lua_pushnumber(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Duration on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_m_Ease(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // set_m_Ease checks its argument against DG.Tweening.Ease, so a value read here can be
            // written back unchanged.
            DG.Tweening.Ease ret = obj.m_Ease;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Ease on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_m_UseType(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // m_UseType selects Play's branch: None does nothing, Tween_Pos moves locally, and
            // Tween_Move moves in world space and is the only type that calls a Lua callback.
            GameLogic.Common.PositionAnimation.AnimationType ret = obj.m_UseType;
            ToLua.Push(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_UseType on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_m_AnimationCurve(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            UnityEngine.AnimationCurve ret = obj.m_AnimationCurve;
            // AnimationCurve is a class, so it goes through PushObject, while the Vector3 fields
            // use Push.
            ToLua.PushObject(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_AnimationCurve on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_AutoPlay(IntPtr L)
    {
        object o = null;

        try
        {
            // Slot 1 holds the component and slot 2 the new value, matching Lua's obj.AutoPlay =
            // v.
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
            obj.AutoPlay = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index AutoPlay on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_StartPos(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // Writing StartPos has no lasting effect on the next Play, since both overloads
            // overwrite it with the current local position before tweening.
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
            obj.StartPos = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index StartPos on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_EndPos(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // The new EndPos applies to the next Play call. A tween already running keeps the
            // target it was given, because Play passes the Vector3 by value.
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
            obj.EndPos = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index EndPos on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_StartOffset(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // StartOffset and EndOffset take whatever ToVector3 converts from slot 2, following
            // the same pattern as set_StartPos.
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
            obj.StartOffset = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index StartOffset on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_EndOffset(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            UnityEngine.Vector3 arg0 = ToLua.ToVector3(L, 2);
            obj.EndOffset = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index EndOffset on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_Duration(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // luaL_checknumber returns a double that is narrowed to float. Play hands Duration to
            // DOTween as the tween length in seconds, so 2 gives a two-second move.
            float arg0 = (float)LuaDLL.luaL_checknumber(L, 2);
            obj.Duration = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Duration on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_m_Ease(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // CheckObject validates slot 2 against DG.Tweening.Ease and returns it boxed, and the
            // cast then unboxes it.
            DG.Tweening.Ease arg0 = (DG.Tweening.Ease)ToLua.CheckObject(L, 2, typeof(DG.Tweening.Ease));
            obj.m_Ease = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_Ease on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_m_UseType(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // The new m_UseType takes effect on the next Play; setting None makes both Play
            // overloads do nothing.
            GameLogic.Common.PositionAnimation.AnimationType arg0 = (GameLogic.Common.PositionAnimation.AnimationType)ToLua.CheckObject(L, 2, typeof(GameLogic.Common.PositionAnimation.AnimationType));
            obj.m_UseType = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_UseType on a nil value" : e.Message);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int set_m_AnimationCurve(IntPtr L)
    {
        object o = null;

        try
        {
            o = ToLua.ToObject(L, 1);
            GameLogic.Common.PositionAnimation obj = (GameLogic.Common.PositionAnimation)o;
            // CheckObject validates slot 2 against UnityEngine.AnimationCurve before anything is
            // stored, so a failed set leaves the old curve in place.
            UnityEngine.AnimationCurve arg0 = (UnityEngine.AnimationCurve)ToLua.CheckObject(L, 2, typeof(UnityEngine.AnimationCurve));
            obj.m_AnimationCurve = arg0;
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index m_AnimationCurve on a nil value" : e.Message);
        }
    }
}
