/*
 * Gives Lua access to SingletonObject<ResourceManager>: a zero-argument New that builds a separate
 * instance, and a read-only Instance property that returns the shared one.
 */
using LuaInterface;

public class SingletonObject_ResourceManagerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The explicit Lua name replaces the generic type name, because its angle brackets cannot
		// appear in a Lua identifier.
		L.BeginClass(typeof(SingletonObject<ResourceManager>), typeof(object), "SingletonObject_ResourceManager");
		L.RegFunction("New", _CreateSingletonObject_ResourceManager);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// A null setter makes Instance read-only from Lua.
		L.RegVar("Instance", get_Instance, null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSingletonObject_ResourceManager(System.IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);

			// New accepts no arguments. Any count above zero raises a Lua error and constructs
			// nothing.
			if (count == 0)
			{
				var obj = new SingletonObject<ResourceManager>();
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SingletonObject<ResourceManager>.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		try
		{
			// A static property, so the stack is never read and any arguments are ignored.
			SingletonObject<ResourceManager> o = SingletonObject<ResourceManager>.Instance;
			ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
