/*
 * Exposes the GameCommon BuildConfig asset type to Lua through the ToLua binding layer. Register
 * declares the class with ScriptableObject as its Lua base and binds a constructor, two instance
 * methods, equality, tostring and a set of fields and properties to static callbacks. Each
 * callback receives the raw Lua state pointer, reads its arguments from the Lua stack, works on a
 * BuildConfig and returns the number of values it pushed back. Instance getters and setters expect
 * the BuildConfig receiver at stack index 1, and setters expect the new value at index 2.
 * Exceptions are caught in every callback and turned into Lua errors by toluaL_exception rather
 * than escaping into native code.
 */
using System;
using GameCommon;
using LuaInterface;

/// <summary>
/// Static holder for the Lua binding of BuildConfig; it keeps no state of its own, and every member
/// is either the registration entry point or a callback that Register hands to the LuaState.
/// </summary>
public class GameCommon_BuildConfigWrap
{
	/// <summary>
	/// Must run while the LuaState is being set up, before any Lua script touches BuildConfig; the
	/// calls between BeginClass and EndClass all attach to the class opened here.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Naming ScriptableObject as the base type lets Lua look up inherited members through the
		// base class binding when BuildConfig itself has no entry of that name.
		L.BeginClass(typeof(BuildConfig), typeof(UnityEngine.ScriptableObject), null);
		L.RegFunction("Init", Init);
		L.RegFunction("GetBuildString", GetBuildString);
		// Lua scripts create instances with BuildConfig.New(), which is routed to the constructor
		// callback below.
		L.RegFunction("New", _CreateGameCommon_BuildConfig);
		// Binding __eq gives Lua the == operator for two BuildConfig values, using Unity's object
		// equality instead of raw userdata identity.
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a field name seen from Lua with a getter and setter, so cfg.BuildType
		// reads through get_BuildType and cfg.BuildType = v writes through set_BuildType.
		L.RegVar("BuildType", get_BuildType, set_BuildType);
		L.RegVar("DebugMode", get_DebugMode, set_DebugMode);
		L.RegVar("OuterNet", get_OuterNet, set_OuterNet);
		L.RegVar("UpdateMode", get_UpdateMode, set_UpdateMode);
		L.RegVar("UpdatePackager", get_UpdatePackager, set_UpdatePackager);
		L.RegVar("DefaultIP", get_DefaultIP, set_DefaultIP);
		L.RegVar("InputServerIP", get_InputServerIP, set_InputServerIP);
		L.RegVar("InputServerPort", get_InputServerPort, set_InputServerPort);
		L.RegVar("InputServerId", get_InputServerId, set_InputServerId);
		L.RegVar("GameFrameRate", get_GameFrameRate, set_GameFrameRate);
		L.RegVar("OnlineVersionType", get_OnlineVersionType, set_OnlineVersionType);
		L.RegVar("PlatformSelect", get_PlatformSelect, set_PlatformSelect);
		L.RegVar("Cur_Online_Version_Flag", get_Cur_Online_Version_Flag, set_Cur_Online_Version_Flag);
		L.RegVar("LoginJson", get_LoginJson, set_LoginJson);
		L.RegVar("ExtName", get_ExtName, set_ExtName);
		L.RegVar("PlatformInfos", get_PlatformInfos, set_PlatformInfos);
		// Static field: its getter and setter do not read a receiver, so Lua reaches it as
		// BuildConfig._instance on the class table.
		L.RegVar("_instance", get__instance, set__instance);
		// A null setter makes this and the entries below read-only from Lua; only getters exist
		// for them.
		L.RegVar("Cur_Platform_Flag", get_Cur_Platform_Flag, null);
		L.RegVar("Instance", get_Instance, null);
		L.RegVar("OnlineVersionInfo", get_OnlineVersionInfo, null);
		L.RegVar("ProgramVersion", get_ProgramVersion, null);
		L.RegVar("AppName", get_AppName, null);
		L.RegVar("DownloadUrl", get_DownloadUrl, null);
		L.RegVar("LoginProgram", get_LoginProgram, null);
		// Closes the class opened by BeginClass; further RegFunction or RegVar calls would no
		// longer attach to BuildConfig.
		L.EndClass();
	}

	/// <summary>
	/// Marks the static method as a native callback so it can be handed to the Lua runtime under
	/// ahead-of-time compilation; every callback in this class carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateGameCommon_BuildConfig(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments Lua passed, because the stack holds nothing
			// but the call arguments on entry.
			int num = LuaDLL.lua_gettop(L);
			// Only the zero-argument form is supported; for example BuildConfig.New() reaches this
			// branch, while BuildConfig.New(5) has a count of 1 and falls through to the error.
			if (num == 0)
			{
				BuildConfig o = new BuildConfig();
				ToLua.Push(L, o);
				// Returning 1 tells Lua that one value, the new object, was left on the stack as
				// the call's result.
				return 1;
			}
			// luaL_throw raises a Lua error with this message, so the caller sees a Lua error
			// instead of a return value.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: GameCommon.BuildConfig.New");
		}
		catch (Exception e)
		{
			// Any C# exception thrown while constructing or pushing is reported to Lua as an error
			// instead of unwinding through the native Lua frames.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		try
		{
			// Exactly one argument is required, the receiver, so Lua must call cfg:Init();
			// cfg.Init() passes nothing and fails this count check.
			ToLua.CheckArgsCount(L, 1);
			// CheckObject verifies that argument 1 is a BuildConfig and raises an error otherwise,
			// so the cast does not fail on a valid call.
			BuildConfig buildConfig = (BuildConfig)ToLua.CheckObject(L, 1, typeof(BuildConfig));
			buildConfig.Init();
			// Init yields nothing to Lua, so zero results are reported.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetBuildString(IntPtr L)
	{
		try
		{
			// The single required argument is again the receiver, as in cfg:GetBuildString().
			ToLua.CheckArgsCount(L, 1);
			BuildConfig buildConfig = (BuildConfig)ToLua.CheckObject(L, 1, typeof(BuildConfig));
			string buildString = buildConfig.GetBuildString();
			// The C# string returned by BuildConfig is pushed as a Lua string and becomes the
			// call's one result.
			LuaDLL.lua_pushstring(L, buildString);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			// Lua hands both operands of == to __eq, so exactly two stack values are expected.
			ToLua.CheckArgsCount(L, 2);
			// ToObject is used here instead of CheckObject, so a nil operand arrives as null and
			// takes part in the comparison.
			UnityEngine.Object x = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object y = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// UnityEngine.Object overloads ==, so a destroyed object compares equal to null, and
			// any operand that is not a UnityEngine.Object makes the casts above throw and turn
			// into a Lua error.
			bool b = x == y;
			LuaDLL.lua_pushboolean(L, b);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_BuildType(IntPtr L)
	{
		// Declared outside the try block so the catch clause can tell whether the receiver was
		// ever read from the stack.
		object obj = null;
		try
		{
			// ToObject performs no type check; a receiver of the wrong type makes the cast on the
			// next line throw InvalidCastException.
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			GameCommon.EBuildType buildType = buildConfig.BuildType;
			// The enum value goes through ToLua.Push, so Lua receives the binding's enum
			// representation rather than a plain number.
			ToLua.Push(L, buildType);
			return 1;
		}
		catch (Exception e)
		{
			// The message depends on obj: for cfg = nil, obj stays null and the property access
			// throws NullReferenceException, reported as "attempt to index BuildType on a nil
			// value"; for a non-null receiver of the wrong type, the real exception message is
			// reported.
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index BuildType on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DebugMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			bool debugMode = buildConfig.DebugMode;
			// Boolean fields are pushed as native Lua booleans, so Lua tests them directly in if
			// statements.
			LuaDLL.lua_pushboolean(L, debugMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index DebugMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OuterNet(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			bool outerNet = buildConfig.OuterNet;
			LuaDLL.lua_pushboolean(L, outerNet);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index OuterNet on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UpdateMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			bool updateMode = buildConfig.UpdateMode;
			LuaDLL.lua_pushboolean(L, updateMode);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index UpdateMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_UpdatePackager(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			bool updatePackager = buildConfig.UpdatePackager;
			LuaDLL.lua_pushboolean(L, updatePackager);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index UpdatePackager on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DefaultIP(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			ServerIP defaultIP = buildConfig.DefaultIP;
			// ServerIP values are pushed through the general ToLua.Push overload, and Lua sees
			// them in whatever form the binding gives that type.
			ToLua.Push(L, defaultIP);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index DefaultIP on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_InputServerIP(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string inputServerIP = buildConfig.InputServerIP;
			// Each string field is pushed as a Lua string; the same pattern repeats for the
			// remaining string getters.
			LuaDLL.lua_pushstring(L, inputServerIP);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index InputServerIP on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_InputServerPort(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The port is stored and returned as a string, so Lua receives text, not a number.
			string inputServerPort = buildConfig.InputServerPort;
			LuaDLL.lua_pushstring(L, inputServerPort);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index InputServerPort on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_InputServerId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string inputServerId = buildConfig.InputServerId;
			LuaDLL.lua_pushstring(L, inputServerId);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index InputServerId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_GameFrameRate(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			int gameFrameRate = buildConfig.GameFrameRate;
			// Integer fields use lua_pushinteger, so Lua receives a whole number.
			LuaDLL.lua_pushinteger(L, gameFrameRate);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index GameFrameRate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnlineVersionType(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			GameCommon.EOnlineVersionType onlineVersionType = buildConfig.OnlineVersionType;
			ToLua.Push(L, onlineVersionType);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index OnlineVersionType on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PlatformSelect(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			GameCommon.EPlatFormSelect platformSelect = buildConfig.PlatformSelect;
			ToLua.Push(L, platformSelect);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index PlatformSelect on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Cur_Online_Version_Flag(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			int cur_Online_Version_Flag = buildConfig.Cur_Online_Version_Flag;
			LuaDLL.lua_pushinteger(L, cur_Online_Version_Flag);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index Cur_Online_Version_Flag on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LoginJson(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string loginJson = buildConfig.LoginJson;
			LuaDLL.lua_pushstring(L, loginJson);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index LoginJson on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ExtName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string extName = buildConfig.ExtName;
			LuaDLL.lua_pushstring(L, extName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index ExtName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_PlatformInfos(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			System.Collections.Generic.List<PlatformInfo> platformInfos = buildConfig.PlatformInfos;
			// The list is pushed as a C# object through PushObject, so Lua works with the .NET
			// list object rather than a Lua table.
			ToLua.PushObject(L, platformInfos);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index PlatformInfos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__instance(IntPtr L)
	{
		// Static getter: no receiver is read from the stack and no nil-receiver message is needed,
		// so the catch clause reports only the exception itself.
		try
		{
			// Pushes whatever the static _instance field currently holds, including null when it
			// has not been assigned.
			ToLua.Push(L, BuildConfig._instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Cur_Platform_Flag(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// Read-only from Lua: Register gives this property a getter and no setter.
			int cur_Platform_Flag = buildConfig.Cur_Platform_Flag;
			LuaDLL.lua_pushinteger(L, cur_Platform_Flag);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index Cur_Platform_Flag on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Instance(IntPtr L)
	{
		try
		{
			// Reads the static Instance property, which Register exposes only for reading; how it
			// obtains its value is decided by BuildConfig.
			ToLua.Push(L, BuildConfig.Instance);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_OnlineVersionInfo(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			OnlineVersionInfo onlineVersionInfo = buildConfig.OnlineVersionInfo;
			// The OnlineVersionInfo object is pushed through PushObject, like the platform list.
			ToLua.PushObject(L, onlineVersionInfo);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index OnlineVersionInfo on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ProgramVersion(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string programVersion = buildConfig.ProgramVersion;
			LuaDLL.lua_pushstring(L, programVersion);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index ProgramVersion on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_AppName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string appName = buildConfig.AppName;
			LuaDLL.lua_pushstring(L, appName);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index AppName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_DownloadUrl(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string downloadUrl = buildConfig.DownloadUrl;
			LuaDLL.lua_pushstring(L, downloadUrl);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index DownloadUrl on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_LoginProgram(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// LoginProgram is an int property exposed read-only, pushed as a Lua integer.
			int loginProgram = buildConfig.LoginProgram;
			LuaDLL.lua_pushinteger(L, loginProgram);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index LoginProgram on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_BuildType(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// CheckObject validates that argument 2 is the EBuildType enum before the cast; a
			// plain Lua number or another type raises a Lua error.
			GameCommon.EBuildType buildType = (GameCommon.EBuildType)ToLua.CheckObject(L, 2, typeof(GameCommon.EBuildType));
			buildConfig.BuildType = buildType;
			// Setters report zero results, because a Lua assignment statement takes no return
			// value.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index BuildType on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_DebugMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// luaL_checkboolean validates argument 2, so writing a string or number to a boolean
			// field raises a Lua error and the field keeps its old value.
			bool debugMode = LuaDLL.luaL_checkboolean(L, 2);
			buildConfig.DebugMode = debugMode;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index DebugMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OuterNet(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			bool outerNet = LuaDLL.luaL_checkboolean(L, 2);
			buildConfig.OuterNet = outerNet;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index OuterNet on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_UpdateMode(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The same boolean check applies to UpdateMode and UpdatePackager before assignment.
			bool updateMode = LuaDLL.luaL_checkboolean(L, 2);
			buildConfig.UpdateMode = updateMode;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index UpdateMode on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_UpdatePackager(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			bool updatePackager = LuaDLL.luaL_checkboolean(L, 2);
			buildConfig.UpdatePackager = updatePackager;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index UpdatePackager on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_DefaultIP(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// Argument 2 must be a ServerIP; CheckObject raises an error for other types before
			// DefaultIP is changed.
			ServerIP defaultIP = (ServerIP)ToLua.CheckObject(L, 2, typeof(ServerIP));
			buildConfig.DefaultIP = defaultIP;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index DefaultIP on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_InputServerIP(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// CheckString validates argument 2 before the field is replaced, so a rejected value
			// leaves the old string in place.
			string inputServerIP = ToLua.CheckString(L, 2);
			buildConfig.InputServerIP = inputServerIP;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index InputServerIP on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_InputServerPort(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The port is validated as a string, matching the string getter above.
			string inputServerPort = ToLua.CheckString(L, 2);
			buildConfig.InputServerPort = inputServerPort;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index InputServerPort on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_InputServerId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string inputServerId = ToLua.CheckString(L, 2);
			buildConfig.InputServerId = inputServerId;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index InputServerId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_GameFrameRate(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The Lua number is read as a double and cast to int, which truncates toward zero:
			// 59.9 becomes 59 and -1.5 becomes -1.
			int gameFrameRate = (int)LuaDLL.luaL_checknumber(L, 2);
			buildConfig.GameFrameRate = gameFrameRate;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index GameFrameRate on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_OnlineVersionType(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The enum argument is validated with CheckObject against EOnlineVersionType before
			// assignment.
			GameCommon.EOnlineVersionType onlineVersionType = (GameCommon.EOnlineVersionType)ToLua.CheckObject(L, 2, typeof(GameCommon.EOnlineVersionType));
			buildConfig.OnlineVersionType = onlineVersionType;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index OnlineVersionType on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_PlatformSelect(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The EPlatFormSelect value from argument 2 is validated before PlatformSelect is
			// replaced.
			GameCommon.EPlatFormSelect platformSelect = (GameCommon.EPlatFormSelect)ToLua.CheckObject(L, 2, typeof(GameCommon.EPlatFormSelect));
			buildConfig.PlatformSelect = platformSelect;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index PlatformSelect on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Cur_Online_Version_Flag(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// Same truncating conversion as the frame rate setter: writing 2.7 stores 2.
			int cur_Online_Version_Flag = (int)LuaDLL.luaL_checknumber(L, 2);
			buildConfig.Cur_Online_Version_Flag = cur_Online_Version_Flag;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index Cur_Online_Version_Flag on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_LoginJson(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// The new login string replaces the field only after CheckString accepts argument 2.
			string loginJson = ToLua.CheckString(L, 2);
			buildConfig.LoginJson = loginJson;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index LoginJson on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ExtName(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			string extName = ToLua.CheckString(L, 2);
			buildConfig.ExtName = extName;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index ExtName on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_PlatformInfos(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			BuildConfig buildConfig = (BuildConfig)obj;
			// Argument 2 must be a List of PlatformInfo, so a Lua table of entries is rejected
			// here rather than converted.
			System.Collections.Generic.List<PlatformInfo> platformInfos = (System.Collections.Generic.List<PlatformInfo>)ToLua.CheckObject(L, 2, typeof(System.Collections.Generic.List<PlatformInfo>));
			// The field is replaced with the list object passed in, so later reads through
			// get_PlatformInfos return that same object.
			buildConfig.PlatformInfos = platformInfos;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index PlatformInfos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__instance(IntPtr L)
	{
		// Static setter: no receiver is involved, so any failure is reported without the
		// nil-receiver message used by the instance setters.
		try
		{
			// For a static field assignment the new value sits at stack index 2, so index 1 is
			// never read; CheckUnityObject requires a BuildConfig there.
			BuildConfig x = (BuildConfig)ToLua.CheckUnityObject(L, 2, typeof(BuildConfig));
			// Replaces the static reference that get__instance returns to Lua from then on.
			BuildConfig._instance = x;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
