// Stand-in for tolua's LuaInterface.ToLua, TypeChecker and LuaDLL: the push/check/convert calls the generated wraps make.
// Failed checks throw LuaException; the wraps' catch hands it to toluaL_exception, which only records the message
// (raised later in Lua by the registered function's wrapper, never by longjmp from C#).
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static class ToLua
    {
        public static void Push(IntPtr L, Vector3 v)
        {
            PushVector3(LuaRuntime.Get(L), v);
        }

        /// <summary>Strings, numbers and bools as Lua values, null as nil, Vector3 as {x,y,z}, anything else as userdata.</summary>
        public static void Push(IntPtr L, object o)
        {
            Push(LuaRuntime.Get(L), o);
        }

        internal static void Push(KeraLua.Lua lua, object o)
        {
            if (o == null) lua.PushNil();
            else if (o is string) LuaRuntime.PushString(lua, (string)o);
            else if (o is bool) lua.PushBoolean((bool)o);
            else if (o is int || o is long || o is short || o is byte || o is sbyte || o is ushort || o is uint)
                lua.PushInteger(Convert.ToInt64(o));
            else if (o is float || o is double || o is decimal || o is ulong) lua.PushNumber(Convert.ToDouble(o));
            else if (o is Vector3) PushVector3(lua, (Vector3)o);
            else if (o is LuaFunction) lua.RawGetInteger(LuaRegistry.Index, ((LuaFunction)o).reference);
            else if (o is LuaTable) lua.RawGetInteger(LuaRegistry.Index, ((LuaTable)o).reference);
            else LuaRuntime.PushUserData(lua, o);
        }

        static void PushVector3(KeraLua.Lua lua, Vector3 v)
        {
            lua.CreateTable(0, 3);
            lua.PushNumber(v.x);
            lua.SetField(-2, "x");
            lua.PushNumber(v.y);
            lua.SetField(-2, "y");
            lua.PushNumber(v.z);
            lua.SetField(-2, "z");
        }

        /// <summary>Always as userdata (a reference to the same object), null as nil.</summary>
        public static void PushObject(IntPtr L, object o)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            if (o == null) lua.PushNil();
            else LuaRuntime.PushUserData(lua, o);
        }

        public static object ToObject(IntPtr L, int stackPos)
        {
            return ToObject(LuaRuntime.Get(L), stackPos);
        }

        internal static object ToObject(KeraLua.Lua lua, int idx)
        {
            switch (lua.Type(idx))
            {
                case LuaType.Boolean: return lua.ToBoolean(idx);
                case LuaType.Number: return lua.ToNumber(idx);
                case LuaType.String: return LuaRuntime.ToStr(lua, idx);
                case LuaType.Function: return new LuaFunction(lua.MainThread, LuaRuntime.Ref(lua, idx));
                case LuaType.Table: return new LuaTable(lua.MainThread, LuaRuntime.Ref(lua, idx));
                case LuaType.UserData: return LuaRuntime.GetObject(lua, idx);
                default: return null;
            }
        }

        /// <summary>
        /// The value at idx as type t: nil gives null for reference types, a number fits an enum type, a userdata fits
        /// when its object is a t. Otherwise throws "bad argument" (raised in Lua by the wrap's caller).
        /// </summary>
        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            object o;
            if (TypeChecker.Fits(lua, stackPos, type, true, out o))
                return o;
            throw new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", stackPos, type.FullName, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        /// <summary>CheckObject; a destroyed engine object comes back as null.</summary>
        public static object CheckUnityObject(IntPtr L, int stackPos, Type type)
        {
            object o = CheckObject(L, stackPos, type);
            if (o is UnityEngine.Object && (UnityEngine.Object)o == null)
                return null;
            return o;
        }

        /// <summary>A Lua array of T userdata (a new T[]) or a userdata holding a T[]; nil gives null.</summary>
        public static T[] CheckObjectArray<T>(IntPtr L, int stackPos)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            LuaType type = lua.Type(stackPos);
            if (type == LuaType.Nil || type == LuaType.None)
                return null;
            if (type == LuaType.UserData && LuaRuntime.GetObject(lua, stackPos) is T[])
                return (T[])LuaRuntime.GetObject(lua, stackPos);
            if (type == LuaType.Table)
            {
                int n = (int)lua.RawLen(stackPos);
                T[] list = new T[n];
                for (int i = 1; i <= n; i++)
                {
                    lua.RawGetInteger(stackPos, i);
                    object o;
                    bool ok = TypeChecker.Fits(lua, -1, typeof(T), true, out o);
                    lua.Pop(1);
                    if (!ok)
                        throw new LuaException(string.Format("bad argument #{0} ({1}[] expected, element {2} is not a {1})", stackPos, typeof(T).FullName, i));
                    list[i - 1] = (T)o;
                }
                return list;
            }
            throw new LuaException(string.Format("bad argument #{0} ({1}[] expected, got {2})", stackPos, typeof(T).FullName, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        /// <summary>A string (numbers converted, nil gives null).</summary>
        public static string CheckString(IntPtr L, int stackPos)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            LuaType type = lua.Type(stackPos);
            if (type == LuaType.Nil)
                return null;
            if (type == LuaType.String || type == LuaType.Number)
                return LuaRuntime.ToStr(lua, stackPos);
            throw new LuaException(string.Format("bad argument #{0} (string expected, got {1})", stackPos, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaRuntime.Get(L).GetTop();
            if (n != count)
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
        }

        /// <summary>A table {x=,y=,z=} (missing fields are 0) or a userdata holding a Vector3.</summary>
        public static Vector3 ToVector3(IntPtr L, int stackPos)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            object o;
            if (TypeChecker.Fits(lua, stackPos, typeof(Vector3), true, out o))
                return (Vector3)o;
            throw new LuaException(string.Format("bad argument #{0} (Vector3 expected, got {1})", stackPos, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        internal static Vector3 TableToVector3(KeraLua.Lua lua, int idx)
        {
            idx = lua.AbsIndex(idx);
            float[] v = new float[3];
            string[] names = { "x", "y", "z" };
            for (int i = 0; i < 3; i++)
            {
                lua.PushString(names[i]);
                lua.RawGet(idx);
                v[i] = (float)lua.ToNumber(-1);
                lua.Pop(1);
            }
            return new Vector3(v[0], v[1], v[2]);
        }

        /// <summary>A Lua function (nil gives null).</summary>
        public static LuaFunction ToLuaFunction(IntPtr L, int stackPos)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            LuaType type = lua.Type(stackPos);
            if (type == LuaType.Nil || type == LuaType.None)
                return null;
            if (type == LuaType.Function)
                return new LuaFunction(lua.MainThread, LuaRuntime.Ref(lua, stackPos));
            throw new LuaException(string.Format("bad argument #{0} (function expected, got {1})", stackPos, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        /// <summary>__index of an array: a number reads the element at that 0-based index, "Length" the length.</summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ArrayIndex(IntPtr L)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            Array array = (Array)LuaRuntime.GetObject(lua, 1);
            if (lua.Type(2) == LuaType.Number)
                Push(lua, array.GetValue((int)lua.ToInteger(2)));
            else if (LuaRuntime.ToStr(lua, 2) == "Length")
                lua.PushInteger(array.Length);
            else
                throw new LuaException("field or property " + LuaRuntime.ToStr(lua, 2) + " does not exist");
            return 1;
        }

        /// <summary>__tostring of registered classes: the object's ToString().</summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            object o = ToObject(lua, 1);
            LuaRuntime.PushString(lua, o != null ? o.ToString() : "null");
            return 1;
        }
    }

    public static class TypeChecker
    {
        /// <summary>True when the values from startIndex on fit the types (nil fits reference types).</summary>
        public static bool CheckTypes(IntPtr L, int startIndex, params Type[] types)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            object o;
            for (int i = 0; i < types.Length; i++)
                if (!Fits(lua, startIndex + i, types[i], false, out o))
                    return false;
            return true;
        }

        internal static string TypeNameAt(KeraLua.Lua lua, int idx)
        {
            object o = LuaRuntime.GetObject(lua, idx);
            return o != null ? o.GetType().FullName : lua.TypeName(lua.Type(idx));
        }

        static bool IsNumeric(Type t)
        {
            return t == typeof(int) || t == typeof(float) || t == typeof(double) || t == typeof(long) || t == typeof(short)
                || t == typeof(byte) || t == typeof(sbyte) || t == typeof(uint) || t == typeof(ushort) || t == typeof(ulong)
                || t == typeof(decimal);
        }

        /// <summary>Whether the value at idx fits type t; with convert, value is set to the C# value.</summary>
        internal static bool Fits(KeraLua.Lua lua, int idx, Type t, bool convert, out object value)
        {
            value = null;
            switch (lua.Type(idx))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaType.Number:
                    if (t.IsEnum)
                    {
                        if (convert) value = Enum.ToObject(t, (long)lua.ToNumber(idx));
                        return true;
                    }
                    if (IsNumeric(t))
                    {
                        if (convert) value = Convert.ChangeType(lua.ToNumber(idx), t);
                        return true;
                    }
                    if (t == typeof(object))
                    {
                        if (convert) value = lua.ToNumber(idx);
                        return true;
                    }
                    return false;
                case LuaType.Boolean:
                    if (t != typeof(bool) && t != typeof(object)) return false;
                    if (convert) value = lua.ToBoolean(idx);
                    return true;
                case LuaType.String:
                    if (t != typeof(string) && t != typeof(object)) return false;
                    if (convert) value = LuaRuntime.ToStr(lua, idx);
                    return true;
                case LuaType.Function:
                    if (t != typeof(LuaFunction) && t != typeof(object)) return false;
                    if (convert) value = ToLua.ToObject(lua, idx);
                    return true;
                case LuaType.Table:
                    if (t == typeof(Vector3))
                    {
                        if (convert) value = ToLua.TableToVector3(lua, idx);
                        return true;
                    }
                    if (t != typeof(LuaTable) && t != typeof(object)) return false;
                    if (convert) value = ToLua.ToObject(lua, idx);
                    return true;
                case LuaType.UserData:
                    object o = LuaRuntime.GetObject(lua, idx);
                    if (o == null || !t.IsInstanceOfType(o)) return false;
                    value = o;
                    return true;
                default:
                    return false;
            }
        }
    }

    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return LuaRuntime.Get(L).GetTop();
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            LuaRuntime.Get(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            LuaRuntime.Get(L).PushInteger(value);
        }

        public static void lua_pushnumber(IntPtr L, double value)
        {
            LuaRuntime.Get(L).PushNumber(value);
        }

        /// <summary>Pushes the string (null as nil).</summary>
        public static void lua_pushstring(IntPtr L, string value)
        {
            LuaRuntime.PushString(LuaRuntime.Get(L), value);
        }

        /// <summary>A number (or numeric string) at stackPos; anything else throws "bad argument".</summary>
        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            if (lua.IsNumber(stackPos))
                return lua.ToNumber(stackPos);
            throw new LuaException(string.Format("bad argument #{0} (number expected, got {1})", stackPos, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        /// <summary>A boolean at stackPos; anything else (nil, numbers) throws "bad argument".</summary>
        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            KeraLua.Lua lua = LuaRuntime.Get(L);
            if (lua.Type(stackPos) == LuaType.Boolean)
                return lua.ToBoolean(stackPos);
            throw new LuaException(string.Format("bad argument #{0} (boolean expected, got {1})", stackPos, TypeChecker.TypeNameAt(lua, stackPos)));
        }

        /// <summary>Records the error; the registered function's Lua wrapper raises it once the wrap has returned.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            LuaRuntime.RecordError(message);
            return 0;
        }

        /// <summary>Records msg (or the exception's message) as the Lua error to raise once the wrap has returned.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, string msg = null)
        {
            LuaRuntime.RecordError(msg ?? e.Message);
            return 0;
        }
    }
}
