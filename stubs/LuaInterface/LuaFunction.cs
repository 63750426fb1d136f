// Stand-in for tolua's LuaInterface.LuaFunction, LuaTable, LuaException, MonoPInvokeCallbackAttribute and Lua_Debug.
// LuaFunction/LuaTable hold a registry reference into the state's main thread.
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type t)
        {
        }
    }

    /// <summary>The debug record of LuaHook; nothing in the program reads it.</summary>
    public struct Lua_Debug
    {
    }

    public class LuaFunction : IDisposable
    {
        internal KeraLua.Lua lua;
        internal int reference;

        internal LuaFunction(KeraLua.Lua lua, int reference)
        {
            this.lua = lua;
            this.reference = reference;
        }

        /// <summary>Calls the function (protected). Returns its results (numbers as double); a Lua error is logged and thrown as LuaException.</summary>
        public object[] Call(params object[] args)
        {
            if (lua == null || lua.Handle == IntPtr.Zero)
                throw new LuaException("the Lua function was disposed or its state closed");
            int top = lua.GetTop();
            lua.CheckStack((args == null ? 0 : args.Length) + 8);
            lua.RawGetInteger(LuaRegistry.Index, reference);
            int n = 0;
            if (args != null)
                foreach (object a in args)
                {
                    ToLua.Push(lua, a);
                    n++;
                }
            int first = LuaRuntime.PCall(lua, n, top);
            List<object> results = new List<object>();
            for (int i = first; i <= lua.GetTop(); i++)
                results.Add(ToLua.ToObject(lua, i));
            lua.SetTop(top);
            return results.ToArray();
        }

        public void Dispose()
        {
            if (lua != null && lua.Handle != IntPtr.Zero)
                lua.Unref(LuaRegistry.Index, reference);
            lua = null;
        }
    }

    public class LuaTable
    {
        internal KeraLua.Lua lua;
        internal int reference;

        internal LuaTable(KeraLua.Lua lua, int reference)
        {
            this.lua = lua;
            this.reference = reference;
        }

        // Pushes t[key] (raw: no metamethod runs).
        void PushField(string key)
        {
            lua.RawGetInteger(LuaRegistry.Index, reference);
            LuaRuntime.PushString(lua, key);
            lua.RawGet(-2);
            lua.Remove(-2);
        }

        /// <summary>The string (or number) in field key, else null.</summary>
        public string GetStringField(string key)
        {
            PushField(key);
            string s = LuaRuntime.ToStr(lua, -1);
            lua.Pop(1);
            return s;
        }

        /// <summary>The function in field key, else null.</summary>
        public LuaFunction GetLuaFunction(string key)
        {
            PushField(key);
            LuaFunction f = lua.Type(-1) == LuaType.Function ? new LuaFunction(lua, LuaRuntime.Ref(lua, -1)) : null;
            lua.Pop(1);
            return f;
        }
    }
}
