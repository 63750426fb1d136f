/// <summary>
/// Binds Thrift.Transport.TTransport for Lua: Open, Close and Dispose, byte reads and writes,
/// synchronous and asynchronous flushing, and a read-only IsOpen. Every method callback except
/// Write checks the exact argument count and the receiver type first. Write instead picks an
/// overload from the count and argument types. BeginFlush returns an IAsyncResult to Lua, and that
/// handle is what EndFlush expects to finish the flush. Any .NET exception becomes a Lua error
/// through toluaL_exception.
/// </summary>
public class Thrift_Transport_TTransportWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// The base class is plain object, and a null name keeps the type's own name in Lua.
		L.BeginClass(typeof(Thrift.Transport.TTransport), typeof(object), null);
		L.RegFunction("Peek", Peek);
		L.RegFunction("Open", Open);
		L.RegFunction("Close", Close);
		L.RegFunction("Read", Read);
		L.RegFunction("ReadAll", ReadAll);
		L.RegFunction("Write", Write);
		L.RegFunction("Flush", Flush);
		L.RegFunction("BeginFlush", BeginFlush);
		L.RegFunction("EndFlush", EndFlush);
		L.RegFunction("Dispose", Dispose);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// IsOpen has no setter, so Lua can only read it.
		L.RegVar("IsOpen", get_IsOpen, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Peek(System.IntPtr L)
	{
		try
		{
			// Takes only self.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			// The transport's answer is returned to Lua as a boolean.
			bool o = obj.Peek();
			LuaInterface.LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Open(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			// Opens the transport. Any exception Open throws becomes a Lua error in the catch
			// below.
			obj.Open();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Close(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			obj.Close();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Read(System.IntPtr L)
	{
		try
		{
			// Four arguments: self, a byte buffer, an offset and a count. t:Read(buf, 0, 16)
			// passes 0 and 16 as the int offset and count.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			// CheckByteBuffer turns the Lua value at index 2 into a byte array.
			byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 2);
			// Offset and count are cast from double, so a fractional value is truncated toward
			// zero.
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			int o = obj.Read(arg0, arg1, arg2);
			// The int the transport returns is pushed as a Lua integer.
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int ReadAll(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 2);
			int arg1 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			int arg2 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			// ReadAll takes the same argument layout as Read, and its int result is pushed the
			// same way.
			int o = obj.ReadAll(arg0, arg1, arg2);
			LuaInterface.LuaDLL.lua_pushinteger(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Write(System.IntPtr L)
	{
		try
		{
			// The stack height selects the overload: t:Write(buf) gives 2 and t:Write(buf, 0, 8)
			// gives 4.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// CheckTypes returns false on a mismatch, so control falls through to the next branch.
			if (count == 2 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(Thrift.Transport.TTransport), typeof(byte[])))
			{
				// The types are already confirmed, so a plain ToObject and cast is enough.
				Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.ToObject(L, 1);
				byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 2);
				obj.Write(arg0);
				return 0;
			}
			else if (count == 4 && LuaInterface.TypeChecker.CheckTypes(L, 1, typeof(Thrift.Transport.TTransport), typeof(byte[]), typeof(int), typeof(int)))
			{
				Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.ToObject(L, 1);
				byte[] arg0 = LuaInterface.ToLua.CheckByteBuffer(L, 2);
				// lua_tonumber is used here instead of the checking variant because CheckTypes has
				// already accepted these values as int.
				int arg1 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 3);
				int arg2 = (int)LuaInterface.LuaDLL.lua_tonumber(L, 4);
				obj.Write(arg0, arg1, arg2);
				return 0;
			}
			else
			{
				// Any other count or type mix, such as three arguments, ends in this Lua error.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to method: Thrift.Transport.TTransport.Write");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Flush(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			obj.Flush();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int BeginFlush(System.IntPtr L)
	{
		try
		{
			// Three arguments: self, a callback, and a state value.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			System.AsyncCallback arg0 = null;
			LuaInterface.LuaTypes funcType2 = LuaInterface.LuaDLL.lua_type(L, 2);

			// A value at index 2 that is not a function must already be an AsyncCallback object.
			if (funcType2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.AsyncCallback)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.AsyncCallback));
			}
			else
			{
				// A Lua function is wrapped by DelegateFactory into an AsyncCallback, so the
				// transport can call back into Lua.
				LuaInterface.LuaFunction func = LuaInterface.ToLua.ToLuaFunction(L, 2);
				arg0 = DelegateFactory.CreateDelegate(typeof(System.AsyncCallback), func) as System.AsyncCallback;
			}

			// ToVarObject accepts any Lua value as the state passed to BeginFlush.
			object arg1 = LuaInterface.ToLua.ToVarObject(L, 3);
			System.IAsyncResult o = obj.BeginFlush(arg0, arg1);
			// The IAsyncResult is pushed as an object for Lua to hand to EndFlush later.
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int EndFlush(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			// Expects the IAsyncResult returned by BeginFlush.
			System.IAsyncResult arg0 = (System.IAsyncResult)LuaInterface.ToLua.CheckObject(L, 2, typeof(System.IAsyncResult));
			obj.EndFlush(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int Dispose(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)LuaInterface.ToLua.CheckObject(L, 1, typeof(Thrift.Transport.TTransport));
			// Dispose is reached only after both the argument count and the receiver type pass
			// their checks.
			obj.Dispose();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallbackAttribute(typeof(LuaInterface.LuaCSFunction))]
	static int get_IsOpen(System.IntPtr L)
	{
		object o = null;

		try
		{
			// No type check here. A wrong type fails at the cast below, and nil fails when IsOpen
			// is read.
			o = LuaInterface.ToLua.ToObject(L, 1);
			Thrift.Transport.TTransport obj = (Thrift.Transport.TTransport)o;
			bool ret = obj.IsOpen;
			LuaInterface.LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			// A nil receiver is reported as indexing IsOpen on nil. Other failures keep their own
			// message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index IsOpen on a nil value" : e.Message);
		}
	}
}
