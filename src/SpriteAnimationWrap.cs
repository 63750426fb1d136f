/// <summary>
/// Exposes SpriteAnimation components to Lua: a Play method, Unity-aware equality, tostring, and
/// six read-write properties for the frame array, timing, and the loop and start flags. Each
/// callback takes the instance from stack index 1, calls or assigns the matching member, and
/// returns how many values it pushed. The getters and setters share one error path. A nil instance
/// is reported as indexing that property on nil, and any other failure passes its message through
/// toluaL_exception.
/// </summary>
public class SpriteAnimationWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// MonoBehaviour is named as the base class in the Lua binding, and a null name keeps the
		// type's own name.
		L.BeginClass(typeof(SpriteAnimation), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("Play", Play);
		L.RegFunction("__eq", op_Equality);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("frames", get_frames, set_frames);
		L.RegVar("fps", get_fps, set_fps);
		L.RegVar("interval", get_interval, set_interval);
		L.RegVar("isLoop", get_isLoop, set_isLoop);
		L.RegVar("playOnStart", get_playOnStart, set_playOnStart);
		L.RegVar("isStart", get_isStart, set_isStart);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Play(System.IntPtr L)
	{
		try
		{
			// Play takes only self, so obj:Play() passes one argument, and any other count raises
			// an error.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject raises a Lua error if index 1 is not a SpriteAnimation.
			SpriteAnimation obj = (SpriteAnimation)LuaInterface.ToLua.CheckObject(L, 1, typeof(SpriteAnimation));
			obj.Play();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// The cast to UnityEngine.Object lets Unity's == decide, so a destroyed component
			// compares equal to nil. Any other type throws InvalidCastException.
			UnityEngine.Object arg0 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool o = arg0 == arg1;
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			// A single boolean result for __eq.
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_frames(System.IntPtr L)
	{
		// Kept outside the try so the catch can tell a nil receiver from other failures.
		object o = null;

		try
		{
			// ToObject does no type check. A wrong type is caught by the cast, and a nil receiver
			// fails when frames is read.
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			UnityEngine.Sprite[] ret = obj.frames;
			// ToLua.Push pushes the whole Sprite array as one value.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// The custom message is used only when index 1 was nil. Otherwise the exception's
			// message is passed through.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index frames on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_fps(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			float ret = obj.fps;
			// Widened from float to a Lua number.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fps on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_interval(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			float ret = obj.interval;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index interval on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isLoop(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			bool ret = obj.isLoop;
			// Pushed as a Lua boolean.
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isLoop on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_playOnStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			bool ret = obj.playOnStart;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index playOnStart on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_isStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			bool ret = obj.isStart;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isStart on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_frames(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			// CheckObjectArray reads the Lua value at index 2 as a Sprite array.
			UnityEngine.Sprite[] arg0 = LuaInterface.ToLua.CheckObjectArray<UnityEngine.Sprite>(L, 2);
			// Replaces the component's array reference with the one built from the Lua value.
			obj.frames = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index frames on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_fps(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			// luaL_checknumber rejects a non-number at index 2. The double is narrowed to float.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.fps = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index fps on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_interval(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			// Stored as given, with no range check in this callback.
			obj.interval = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index interval on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_isLoop(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			// luaL_checkboolean requires a boolean at index 2.
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.isLoop = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isLoop on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_playOnStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			obj.playOnStart = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index playOnStart on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int set_isStart(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SpriteAnimation obj = (SpriteAnimation)o;
			bool arg0 = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// Assigns isStart directly, with no other member of the component called here.
			obj.isStart = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index isStart on a nil value" : e.Message);
		}
	}
}
