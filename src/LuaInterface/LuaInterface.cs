using UnityEngine;
using System;
using UnityEngine.Networking;
#if UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif
using Object = UnityEngine.Object;
namespace LuaInterface
{
    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL,
        LUA_TBOOLEAN,
        LUA_TLIGHTUSERDATA,
        LUA_TNUMBER,
        LUA_TSTRING,
        LUA_TTABLE,
        LUA_TFUNCTION,
        LUA_TUSERDATA,
        LUA_TTHREAD,
    }


    public enum LuaThreadStatus
    {
        LUA_YIELD = 1,
        LUA_ERRRUN = 2,
        LUA_ERRSYNTAX = 3,
        LUA_ERRMEM = 4,
        LUA_ERRERR = 5,
    }

    public enum LuaGCOptions
    {
        LUA_GCSTOP = 0,
        LUA_GCRESTART = 1,
        LUA_GCCOLLECT = 2,
        LUA_GCCOUNT = 3,
        LUA_GCCOUNTB = 4,
        LUA_GCSTEP = 5,
        LUA_GCSETPAUSE = 6,
        LUA_GCSETSTEPMUL = 7,
    }

    public enum LuaValueType
    {
        None,
        Vector3,
        Quaternion,
        Vector2,
        Color,
        Vector4,
        Ray,
        Bounds,
        Touch,
        LayerMask,
        RaycastHit
    }

    public static class  ToLuaFlags
    {
        public const int INDEX_ERROR = 1;
        public const int USE_INT64 = 2;
    }

    public enum EventOp
    {
        None,
        Add,
        Sub,
    }

    public delegate int LuaCSFunction(IntPtr luaState);
    public delegate void LuaHook(IntPtr L, ref Lua_Debug ar);
}
