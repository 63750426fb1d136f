// Stand-in for tolua's object translator and C-function plumbing (namespace LuaInterface), over KeraLua's Lua 5.4.
// C# objects live in a handle table; Lua holds full userdata with the handle. Registered LuaCSFunctions are called
// through Dispatch, which turns a recorded error into a marker return that the Lua-side wrapper raises with error():
// no Lua error is ever raised from C#, so no longjmp crosses managed frames.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    /// <summary>
    /// Static tables shared by all states map each pushed object to an id and back, comparing value
    /// types by value and others by reference, and count the userdata made for each id; Gc reads
    /// the id from a userdata, and Release forgets the object when its count is one or less.
    /// PushUserData reuses the userdata cached under the id in the registry's tolua.ud table, or
    /// makes a four-byte one holding the id, caches it, and gives it the metatable of the nearest
    /// registered class up the base-type chain, else tolua.objmt. PushFunction appends the delegate
    /// to a list, and its index plus the tolua.mark value become the upvalues that Dispatch reads;
    /// Dispatch clears pendingError before each call and sends a caught exception down the same
    /// path as a recorded error. PCall puts lib.handler beneath the called function so the
    /// traceback is saved in lib.tb, which is why results start at top + 2. Bootstrap takes the
    /// marker, gc and log functions and returns lib.
    /// </summary>
    internal static class LuaRuntime
    {
        class ObjComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y)
            {
                return x.GetType().IsValueType ? x.Equals(y) : ReferenceEquals(x, y);
            }

            public int GetHashCode(object o)
            {
                return o.GetType().IsValueType ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o);
            }
        }

        static readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        static readonly Dictionary<int, int> refCounts = new Dictionary<int, int>();
        static readonly Dictionary<object, int> ids = new Dictionary<object, int>(new ObjComparer());
        static int nextId = 1;
        static readonly object sync = new object();

        static readonly List<LuaCSFunction> functions = new List<LuaCSFunction>();

        // Handed to native code: kept alive here for the life of the process.
        internal static readonly KeraLua.LuaFunction DispatchFn = Dispatch;
        internal static readonly KeraLua.LuaFunction GcFn = Gc;
        internal static readonly KeraLua.LuaFunction LogFn = Log;

        [ThreadStatic] static string pendingError;

        internal static KeraLua.Lua Get(IntPtr L)
        {
            return KeraLua.Lua.FromIntPtr(L);
        }

        internal static void RecordError(string msg)
        {
            pendingError = msg ?? "unknown error";
        }

        static int Dispatch(IntPtr L)
        {
            KeraLua.Lua lua = Get(L);
            int index = (int)lua.ToInteger(KeraLua.Lua.UpValueIndex(1));
            LuaCSFunction f;
            lock (sync) f = functions[index];
            pendingError = null;
            int n;
            try
            {
                n = f(L);
            }
            catch (Exception e)
            {
                pendingError = e.Message;
                n = 0;
            }
            string err = pendingError;
            pendingError = null;
            if (err == null)
                return n;
            lua.SetTop(0);
            lua.PushCopy(KeraLua.Lua.UpValueIndex(2));
            PushString(lua, err);
            return 2;
        }

        // __gc of every userdata this layer makes: drops one Lua reference to the object.
        static int Gc(IntPtr L)
        {
            KeraLua.Lua lua = Get(L);
            IntPtr p = lua.ToUserData(1);
            if (p != IntPtr.Zero)
                Release(Marshal.ReadInt32(p));
            return 0;
        }

        static int Log(IntPtr L)
        {
            try
            {
                UnityEngine.Debug.Log(ToStr(Get(L), 1));
            }
            catch (Exception)
            {
            }
            return 0;
        }

        /// <summary>Pushes the raw C closure for f (upvalues: its index and the state's error marker).</summary>
        internal static void PushFunction(KeraLua.Lua lua, LuaCSFunction f)
        {
            int index;
            lock (sync)
            {
                index = functions.Count;
                functions.Add(f);
            }
            lua.PushInteger(index);
            lua.GetField(LuaRegistry.Index, "tolua.mark");
            lua.PushCClosure(DispatchFn, 2);
        }

        internal static void PushString(KeraLua.Lua lua, string s)
        {
            if (s == null)
                lua.PushNil();
            else
                lua.PushBuffer(Encoding.UTF8.GetBytes(s));
        }

        /// <summary>The string or number at idx as a string (the stack slot is left unchanged), else null.</summary>
        internal static string ToStr(KeraLua.Lua lua, int idx)
        {
            LuaType t = lua.Type(idx);
            if (t != LuaType.String && t != LuaType.Number)
                return null;
            lua.PushCopy(idx);
            byte[] b = lua.ToBuffer(-1, false);
            lua.Pop(1);
            return b == null ? null : Encoding.UTF8.GetString(b);
        }

        /// <summary>The C# object of a userdata made by this layer, else null.</summary>
        internal static object GetObject(KeraLua.Lua lua, int idx)
        {
            if (lua.Type(idx) != LuaType.UserData || !lua.GetMetaTable(idx))
                return null;
            lua.PushString("__tolua");
            lua.RawGet(-2);
            bool ours = lua.ToBoolean(-1);
            lua.Pop(2);
            if (!ours)
                return null;
            int id = Marshal.ReadInt32(lua.ToUserData(idx));
            lock (sync)
            {
                object o;
                return objects.TryGetValue(id, out o) ? o : null;
            }
        }

        /// <summary>Pushes o as a userdata (one per object and state while Lua holds it), metatable from its class.</summary>
        internal static void PushUserData(KeraLua.Lua lua, object o)
        {
            int id;
            lock (sync)
            {
                if (!ids.TryGetValue(o, out id))
                {
                    id = nextId++;
                    ids[o] = id;
                    objects[id] = o;
                    refCounts[id] = 0;
                }
            }
            lua.GetField(LuaRegistry.Index, "tolua.ud");
            if (lua.RawGetInteger(-1, id) == LuaType.UserData)
            {
                lua.Remove(-2);
                return;
            }
            lua.Pop(1);
            IntPtr p = lua.NewUserData(sizeof(int));
            Marshal.WriteInt32(p, id);
            lock (sync) refCounts[id]++;
            PushMetatable(lua, o.GetType());
            lua.SetMetaTable(-2);
            lua.PushCopy(-1);
            lua.RawSetInteger(-3, id);
            lua.Remove(-2);
        }

        static void PushMetatable(KeraLua.Lua lua, Type type)
        {
            lua.GetField(LuaRegistry.Index, "tolua.mts");
            for (Type t = type; t != null; t = t.BaseType)
            {
                if (lua.GetField(-1, Key(t)) == LuaType.Table)
                {
                    lua.Remove(-2);
                    return;
                }
                lua.Pop(1);
            }
            lua.Pop(1);
            lua.GetField(LuaRegistry.Index, "tolua.objmt");
        }

        static void Release(int id)
        {
            lock (sync)
            {
                int n;
                if (!refCounts.TryGetValue(id, out n))
                    return;
                if (n > 1)
                {
                    refCounts[id] = n - 1;
                    return;
                }
                ids.Remove(objects[id]);
                objects.Remove(id);
                refCounts.Remove(id);
            }
        }

        internal static string Key(Type t)
        {
            return t.FullName ?? t.Name;
        }

        /// <summary>A registry reference to the value at idx.</summary>
        internal static int Ref(KeraLua.Lua lua, int idx)
        {
            lua.PushCopy(idx);
            return lua.Ref(LuaRegistry.Index);
        }

        /// <summary>
        /// Runs the function (and its args) on top of the stack under pcall with a traceback handler. On error logs the
        /// traceback, restores the stack and throws LuaException (message = the Lua error). Returns the first result's index.
        /// </summary>
        internal static int PCall(KeraLua.Lua lua, int nargs, int top)
        {
            lua.GetField(LuaRegistry.Index, "tolua.lib");
            lua.GetField(-1, "handler");
            lua.Remove(-2);
            lua.Insert(top + 1);
            LuaStatus status = lua.PCall(nargs, -1, top + 1);
            if (status != LuaStatus.OK)
            {
                string msg = ToStr(lua, -1) ?? ("(error object is a " + lua.TypeName(lua.Type(-1)) + " value)");
                lua.GetField(LuaRegistry.Index, "tolua.lib");
                lua.GetField(-1, "tb");
                string tb = ToStr(lua, -1) ?? msg;
                lua.SetTop(top);
                UnityEngine.Debug.LogError(tb);
                throw new LuaException(msg);
            }
            return top + 2;
        }

        internal const string Bootstrap = @"
local MARK, gc, log = ...
local error, rawget, rawset, rawequal, select, tostring, setmetatable = error, rawget, rawset, rawequal, select, tostring, setmetatable
local lib = { mts = {}, classes = {} }
local classes = lib.classes

local function check(...)
  if rawequal((...), MARK) then error((select(2, ...)), 2) end
  return ...
end
function lib.wrap(raw)
  return function(...) return check(raw(...)) end
end

function lib.handler(m)
  lib.tb = debug.traceback(tostring(m), 2)
  return m
end

function print(...)
  local t = {}
  for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end
  log(table.concat(t, '\t'))
end

function lib.module(path)
  local t = _G
  for name in string.gmatch(path, '[^%.]+') do
    local s = rawget(t, name)
    if s == nil then s = {}; rawset(t, name, s) end
    t = s
  end
  return t
end

local function findset(info, k)
  repeat
    local s = info.setters[k]
    if s ~= nil then return s end
    info = classes[info.basekey]
  until info == nil
end

function lib.begin_class(path, name, key, basekey)
  local info = { getters = {}, setters = {}, basekey = basekey, cls = {} }
  local mt = { __name = key, __gc = gc, __tolua = true }
  info.mt = mt
  mt.__index = function(obj, k)
    local i = info
    repeat
      local f = rawget(i.cls, k)
      if f ~= nil then return f end
      local g = i.getters[k]
      if g then return g(obj) end
      i = classes[i.basekey]
    until i == nil
    error('field or property ' .. tostring(k) .. ' does not exist', 2)
  end
  mt.__newindex = function(obj, k, v)
    local s = findset(info, k)
    if s then return s(obj, v) end
    if s == false then error('field or property ' .. tostring(k) .. ' is read-only', 2) end
    error('field or property ' .. tostring(k) .. ' does not exist', 2)
  end
  setmetatable(info.cls, {
    __index = function(t, k)
      local i = info
      repeat
        local g = i.getters[k]
        if g then return g() end
        local f = rawget(i.cls, k)
        if f ~= nil then return f end
        i = classes[i.basekey]
      until i == nil
    end,
    __newindex = function(t, k, v)
      local s = findset(info, k)
      if s then return s(t, v) end
      if s == false then error('field or property ' .. tostring(k) .. ' is read-only', 2) end
      rawset(t, k, v)
    end,
  })
  classes[key] = info
  lib.mts[key] = mt
  rawset(lib.module(path), name, info.cls)
  return info
end

function lib.reg_function(info, name, raw)
  if string.sub(name, 1, 2) == '__' then info.mt[name] = lib.wrap(raw) else rawset(info.cls, name, lib.wrap(raw)) end
end

function lib.reg_var(info, name, get, set)
  if get then info.getters[name] = lib.wrap(get) end
  info.setters[name] = set and lib.wrap(set) or false
end

function lib.plain_mt(tostr)
  return { __name = 'object', __gc = gc, __tolua = true, __tostring = lib.wrap(tostr) }
end

return lib
";
    }
}
