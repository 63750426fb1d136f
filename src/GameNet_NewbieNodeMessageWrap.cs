/*
 * Lua binding for NewbieNodeMessage. New builds an instance, and NewbieNodeReq calls the static
 * request and pushes its string result back to Lua.
 */
using System;
using LuaInterface;

public class GameNet_NewbieNodeMessageWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(GameNet.NewbieNodeMessage), typeof(System.Object), null);
        L.RegFunction("NewbieNodeReq", NewbieNodeReq);
        L.RegFunction("New", _CreateGameNet_NewbieNodeMessage);
        L.RegFunction("__tostring", ToLua.op_ToString);
        L.EndClass();
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int _CreateGameNet_NewbieNodeMessage(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // The constructor takes no arguments; calling New with any argument raises the
            // invalid-arguments error.
            if (count == 0)
            {
                GameNet.NewbieNodeMessage obj = new GameNet.NewbieNodeMessage();
                ToLua.PushObject(L, obj);
                return 1;
            }
            else
            {
                return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GameNet.NewbieNodeMessage.New");
            }
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int NewbieNodeReq(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // The Lua number arrives as a double, and the int cast truncates toward zero, so 2.7
            // becomes position 2 and -1.5 becomes -1.
            int position = (int)LuaDLL.luaL_checknumber(L, 1);
            string ret = GameNet.NewbieNodeMessage.NewbieNodeReq(position);
            LuaDLL.lua_pushstring(L, ret);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, null);
        }
    }
}
