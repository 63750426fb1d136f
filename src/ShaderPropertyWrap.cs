/// <summary>
/// Exposes ShaderProperty components to Lua: Register adds the class with MonoBehaviour as its
/// base, one method, an equality and a tostring metamethod, and six read-write properties, each
/// backed by a static callback below. Every callback reads from the Lua stack, with the instance at
/// index 1 and any value at index 2, calls or assigns the matching member, and returns how many
/// values it pushed. No exception leaves a callback; each catch hands it to toluaL_exception so
/// that Lua sees an error.
/// </summary>
public class ShaderPropertyWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// A null name registers the class under its own type name. The base type is given as
		// MonoBehaviour.
		L.BeginClass(typeof(ShaderProperty), typeof(UnityEngine.MonoBehaviour), null);
		// Every RegFunction and RegVar call sits between BeginClass and EndClass, which open and
		// close the class being registered.
		L.RegFunction("SetNum", SetNum);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// Each RegVar pairs a getter with a setter callback, so every property here can be both
		// read and written from Lua.
		L.RegVar("material", get_material, set_material);
		L.RegVar("MaxTime", get_MaxTime, set_MaxTime);
		L.RegVar("AddTime", get_AddTime, set_AddTime);
		L.RegVar("InitTime", get_InitTime, set_InitTime);
		L.RegVar("TimeFlag", get_TimeFlag, set_TimeFlag);
		L.RegVar("Num", get_Num, set_Num);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int SetNum(System.IntPtr L)
	{
		try
		{
			// Exactly two arguments are required, self plus the value; obj:SetNum(5) supplies both
			// through Lua's colon syntax.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// CheckObject verifies that index 1 is a ShaderProperty, unlike the property
			// callbacks, which only cast what ToObject returns.
			ShaderProperty obj = (ShaderProperty)LuaInterface.ToLua.CheckObject(L, 1, typeof(ShaderProperty));
			// Lua numbers arrive as doubles, and the cast drops the fraction toward zero, so 3.9
			// becomes 3 and -3.9 becomes -3.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.SetNum(arg0);
			// Zero results, because nothing is pushed back to Lua.
			return 0;
		}
		catch (System.Exception e)
		{
			// Turns the exception into a Lua error; the callback returns whatever toluaL_exception
			// returns.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// Both operands are taken as UnityEngine.Object so that Unity's overloaded == applies,
			// which treats a destroyed object as equal to null. An operand that is not a
			// UnityEngine.Object throws InvalidCastException here.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// One boolean is left on the stack as the result of __eq.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_material(System.IntPtr L)
	{
		// Declared outside the try so the catch can tell whether the instance itself was nil.
		object o = null;

		try
		{
			// ToObject does no type check. A wrong type fails at the cast below, and a nil
			// receiver gives null, which fails at the member access.
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			UnityEngine.Material ret = obj.material;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// A nil receiver is reported as indexing material on nil. Any other failure, such as
			// an invalid cast, passes on the exception's own message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index material on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_MaxTime(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			float ret = obj.MaxTime;
			// The float is widened to a Lua number without loss.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index MaxTime on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_AddTime(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			float ret = obj.AddTime;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index AddTime on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_InitTime(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			float ret = obj.InitTime;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index InitTime on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_TimeFlag(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			bool ret = obj.TimeFlag;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index TimeFlag on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_Num(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			int ret = obj.Num;
			// Num is pushed as a Lua integer, not as a float number.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Num on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_material(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			// CheckUnityObject requires the value at index 2 to be a Material before it is
			// assigned.
			UnityEngine.Material arg0 = (UnityEngine.Material)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Material));
			obj.material = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index material on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_MaxTime(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			// luaL_checknumber raises an error if index 2 is not a number. The double it returns
			// is then narrowed to float.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.MaxTime = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index MaxTime on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_AddTime(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.AddTime = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index AddTime on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_InitTime(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.InitTime = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index InitTime on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_TimeFlag(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			// luaL_checkboolean requires a boolean at index 2.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.TimeFlag = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index TimeFlag on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_Num(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			ShaderProperty obj = (ShaderProperty)o;
			// Truncates the same way as SetNum, so 7.5 is stored as 7.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.Num = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Num on a nil value" : e.Message);
		}
	}
}
