using System;
using System.IO;
using LuaInterface;
using UnityEngine;

namespace UnityDLL.LuaCustom
{
    /// <summary>
    /// The program's one Lua state. lua stays null until Start has run.
    /// </summary>
    public class Lua
    {
        public static LuaState lua;

        /// <summary>
        /// Creates the state, registers the bindings and runs Main.lua from the Lua folder beside the program. A second
        /// call does nothing.
        /// </summary>
        public static void Start()
        {
            if (lua != null)
                return;
            lua = new LuaState();
            lua.AddSearchPath(Path.Combine(AppContext.BaseDirectory, "Lua"));
            LuaBinder.Bind(lua);
            lua.DoFile("Main.lua");
        }

        /// <summary>
        /// Calls the global Lua function name and returns its results; null (and an error log) when it does not exist.
        /// </summary>
        public static object[] Call(string name, params object[] args)
        {
            LuaFunction func = GetFunction(name);
            if (func == null)
                return null;
            try
            {
                return func.Call(args);
            }
            finally
            {
                func.Dispose();
            }
        }

        public static LuaFunction GetFunction(string name)
        {
            if (lua == null)
            {
                Debug.LogError("Lua is not started: " + name);
                return null;
            }
            return lua.GetFunction(name);
        }
    }
}
