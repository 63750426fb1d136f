// Stand-in for tolua's LuaInterface.LuaState: a Lua 5.4 state (KeraLua) with search paths, DoFile/DoString,
// global function/table lookup, the class registration the generated wraps use, and the stack calls of LuaTime.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState
    {
        internal KeraLua.Lua L;
        readonly List<string> searchPaths = new List<string>();
        readonly List<string> modules = new List<string>();
        int classRef = -1;

        public LuaState()
        {
            L = new KeraLua.Lua(true);
            L.Encoding = Encoding.UTF8;
            L.NewTable();
            L.SetField((int)LuaRegistry.Index, "tolua.mark");
            // Userdata cache (handle -> userdata), weak so Lua can collect them.
            L.NewTable();
            L.NewTable();
            L.PushString("v");
            L.SetField(-2, "__mode");
            L.SetMetaTable(-2);
            L.SetField((int)LuaRegistry.Index, "tolua.ud");

            int top = L.GetTop();
            if (L.LoadBuffer(Encoding.UTF8.GetBytes(LuaRuntime.Bootstrap), "=tolua") != LuaStatus.OK)
                throw new LuaException(LuaRuntime.ToStr(L, -1));
            L.GetField(LuaRegistry.Index, "tolua.mark");
            L.PushCFunction(LuaRuntime.GcFn);
            L.PushCFunction(LuaRuntime.LogFn);
            if (L.PCall(3, 1, 0) != LuaStatus.OK)
                throw new LuaException(LuaRuntime.ToStr(L, -1));
            L.PushCopy(-1);
            L.SetField((int)LuaRegistry.Index, "tolua.lib");
            L.GetField(-1, "mts");
            L.SetField((int)LuaRegistry.Index, "tolua.mts");
            L.GetField(-1, "plain_mt");
            LuaRuntime.PushFunction(L, ToLua.op_ToString);
            CallLib(1, 1);
            L.SetField((int)LuaRegistry.Index, "tolua.objmt");
            // Arrays, found through their base type System.Array: the plain metatable with an __index that reads a
            // 0-based element or Length.
            L.GetField(-1, "mts");
            L.GetField(-2, "plain_mt");
            LuaRuntime.PushFunction(L, ToLua.op_ToString);
            CallLib(1, 1);
            L.GetField(-3, "wrap");
            LuaRuntime.PushFunction(L, ToLua.op_ArrayIndex);
            CallLib(1, 1);
            L.SetField(-2, "__index");
            L.SetField(-2, LuaRuntime.Key(typeof(Array)));
            L.SetTop(top);
        }

        public void AddSearchPath(string path)
        {
            string full = Path.GetFullPath(path);
            if (searchPaths.Contains(full))
                return;
            searchPaths.Insert(0, full);
            // Lets Lua's require find files there too.
            L.GetGlobal("package");
            L.GetField(-1, "path");
            string old = LuaRuntime.ToStr(L, -1) ?? "";
            L.Pop(1);
            LuaRuntime.PushString(L, Path.Combine(full, "?.lua") + ";" + old);
            L.SetField(-2, "path");
            L.Pop(1);
        }

        public void DoFile(string fileName)
        {
            string name = fileName.EndsWith(".lua") ? fileName : fileName + ".lua";
            string path = null;
            if (Path.IsPathRooted(name))
                path = name;
            else
                foreach (string dir in searchPaths)
                    if (File.Exists(Path.Combine(dir, name)))
                    {
                        path = Path.Combine(dir, name);
                        break;
                    }
            if (path == null || !File.Exists(path))
            {
                string msg = "cannot open " + fileName + ": not found on the Lua search path";
                UnityEngine.Debug.LogError(msg);
                throw new LuaException(msg);
            }
            Run(File.ReadAllBytes(path), "@" + name);
        }

        public void DoString(string chunk, string chunkName = "LuaState.DoString")
        {
            Run(Encoding.UTF8.GetBytes(chunk), chunkName);
        }

        void Run(byte[] code, string chunkName)
        {
            int top = L.GetTop();
            if (L.LoadBuffer(code, chunkName) != LuaStatus.OK)
            {
                string msg = LuaRuntime.ToStr(L, -1);
                L.SetTop(top);
                UnityEngine.Debug.LogError(msg);
                throw new LuaException(msg);
            }
            LuaRuntime.PCall(L, 0, top);
            L.SetTop(top);
        }

        /// <summary>Pushes the value at a dotted global path (raw lookups, nil when a part is missing).</summary>
        void PushPath(string name)
        {
            string[] parts = name.Split('.');
            L.PushGlobalTable();
            foreach (string part in parts)
            {
                if (L.Type(-1) != LuaType.Table)
                {
                    L.Pop(1);
                    L.PushNil();
                    return;
                }
                LuaRuntime.PushString(L, part);
                L.RawGet(-2);
                L.Remove(-2);
            }
        }

        public LuaFunction GetFunction(string name, bool beLogMiss = true)
        {
            PushPath(name);
            LuaFunction f = null;
            if (L.Type(-1) == LuaType.Function)
                f = new LuaFunction(L, LuaRuntime.Ref(L, -1));
            else if (beLogMiss)
                UnityEngine.Debug.LogError("Lua function " + name + " does not exist");
            L.Pop(1);
            return f;
        }

        public LuaTable GetTable(string name, bool beLogMiss = true)
        {
            PushPath(name);
            LuaTable t = null;
            if (L.Type(-1) == LuaType.Table)
                t = new LuaTable(L, LuaRuntime.Ref(L, -1));
            else if (beLogMiss)
                UnityEngine.Debug.LogError("Lua table " + name + " does not exist");
            L.Pop(1);
            return t;
        }

        // Calls lib function below its args on the stack (protected; registration code never fails in Lua).
        void CallLib(int nargs, int nresults)
        {
            int top = L.GetTop() - nargs - 1;
            LuaRuntime.PCall(L, nargs, top);
            // Drop the handler that PCall left below the results.
            L.Remove(top + 1);
            L.SetTop(top + nresults);
        }

        void PushLib(string fn)
        {
            L.GetField(LuaRegistry.Index, "tolua.lib");
            L.GetField(-1, fn);
            L.Remove(-2);
        }

        public void BeginModule(string name)
        {
            // Only adds the name to a list, unlike tolua, whose BeginModule opens the module table
            // in Lua right away; here BeginClass builds the dotted module path from this list and
            // skips null or empty names.
            modules.Add(name);
        }

        public void EndModule()
        {
            modules.RemoveAt(modules.Count - 1);
        }

        public void BeginClass(Type t, Type baseType, string name = null)
        {
            if (name == null)
                name = t.Name;
            PushLib("begin_class");
            LuaRuntime.PushString(L, string.Join(".", modules.FindAll(m => !string.IsNullOrEmpty(m))));
            LuaRuntime.PushString(L, name);
            LuaRuntime.PushString(L, LuaRuntime.Key(t));
            LuaRuntime.PushString(L, baseType == null ? null : LuaRuntime.Key(baseType));
            CallLib(4, 1);
            classRef = L.Ref(LuaRegistry.Index);
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            PushLib("reg_function");
            L.RawGetInteger(LuaRegistry.Index, classRef);
            LuaRuntime.PushString(L, name);
            LuaRuntime.PushFunction(L, func);
            CallLib(3, 0);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            PushLib("reg_var");
            L.RawGetInteger(LuaRegistry.Index, classRef);
            LuaRuntime.PushString(L, name);
            if (get != null) LuaRuntime.PushFunction(L, get); else L.PushNil();
            if (set != null) LuaRuntime.PushFunction(L, set); else L.PushNil();
            CallLib(4, 0);
        }

        public void EndClass()
        {
            L.Unref(LuaRegistry.Index, classRef);
            classRef = -1;
        }

        public void LuaGetGlobal(string name)
        {
            L.GetGlobal(name);
        }

        public bool lua_istable(int index)
        {
            return L.IsTable(index);
        }

        public void LuaPushString(string s)
        {
            LuaRuntime.PushString(L, s);
        }

        public void LuaPushNumber(double n)
        {
            L.PushNumber(n);
        }

        /// <summary>t[k] = v for the table at index (key and value on top, popped). Raw, so no metamethod can raise.</summary>
        public void LuaSetTable(int index)
        {
            // tolua's LuaSetTable calls lua_settable, which can run the table's __newindex
            // metamethod; this stub writes raw, so a table with __newindex gets no call.
            L.RawSet(index);
        }

        public void LuaSetTop(int top)
        {
            L.SetTop(top);
        }
    }
}
