/*
 * Exposes UICut to Lua through ToLua. Register binds each Lua name to a callback that checks the
 * Lua stack, converts arguments and calls the matching UICut member. Instance methods take the
 * UICut object as argument 1, while static ones take only their own arguments. Each callback
 * returns the number of values it pushed, and any C# exception is turned into a Lua error by
 * toluaL_exception.
 */
using System;
using LuaInterface;

public class GameLogic_BYComponent_UICutWrap
{
    /// <summary>
    /// __eq lets Lua's == compare two UICut userdata through op_Equality, and __tostring uses
    /// ToLua's shared string conversion.
    /// </summary>
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(GameLogic.BYComponent.UICut), typeof(UnityEngine.MonoBehaviour), null);
        L.RegFunction("Init", Init);
        L.RegFunction("Tween", Tween);
        L.RegFunction("CutIn", CutIn);
        L.RegFunction("CutOut", CutOut);
        L.RegFunction("Show", Show);
        L.RegFunction("Hide", Hide);
        L.RegFunction("CreateInstance", CreateInstance);
        L.RegFunction("__eq", op_Equality);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Init(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            GameLogic.BYComponent.UICut obj = (GameLogic.BYComponent.UICut)ToLua.CheckObject(L, 1, typeof(GameLogic.BYComponent.UICut));
            obj.Init();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Tween(IntPtr L)
    {
        try
        {
            // Five arguments: the UICut object followed by inDelay, outDelay, isCut and
            // cutOutDelay, in the same order as Tween's C# parameters. Lua numbers arrive as
            // double and are narrowed to float.
            ToLua.CheckArgsCount(L, 5);
            GameLogic.BYComponent.UICut obj = (GameLogic.BYComponent.UICut)ToLua.CheckObject(L, 1, typeof(GameLogic.BYComponent.UICut));
            float inDelay = (float)LuaDLL.luaL_checknumber(L, 2);
            float outDelay = (float)LuaDLL.luaL_checknumber(L, 3);
            bool isCut = LuaDLL.luaL_checkboolean(L, 4);
            float cutOutDelay = (float)LuaDLL.luaL_checknumber(L, 5);
            obj.Tween(inDelay, outDelay, isCut, cutOutDelay);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int CutIn(IntPtr L)
    {
        try
        {
            // CutIn is static, so it takes exactly two arguments, isRandom then delay. A call
            // written with Lua colon syntax passes an extra argument 1 and fails the count check.
            ToLua.CheckArgsCount(L, 2);
            bool isRandom = LuaDLL.luaL_checkboolean(L, 1);
            float delay = (float)LuaDLL.luaL_checknumber(L, 2);
            GameLogic.BYComponent.UICut.CutIn(isRandom, delay);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int CutOut(IntPtr L)
    {
        try
        {
            // Same checks as CutIn; a delay of 0 passes the Lua checks, but UICut.CutOut then
            // schedules nothing.
            ToLua.CheckArgsCount(L, 2);
            bool isRandom = LuaDLL.luaL_checkboolean(L, 1);
            float delay = (float)LuaDLL.luaL_checknumber(L, 2);
            GameLogic.BYComponent.UICut.CutOut(isRandom, delay);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Show(IntPtr L)
    {
        try
        {
            // Show, Hide and CreateInstance are static and take zero arguments, so any argument
            // fails the count check.
            ToLua.CheckArgsCount(L, 0);
            GameLogic.BYComponent.UICut.Show();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int Hide(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            GameLogic.BYComponent.UICut.Hide();
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int CreateInstance(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 0);
            GameLogic.BYComponent.UICut.CreateInstance();
            return 0;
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
            // Both sides are cast to UnityEngine.Object so Unity's overloaded == applies: a
            // destroyed component compares equal to nil, and two references to one live object
            // compare equal.
            ToLua.CheckArgsCount(L, 2);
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
}
