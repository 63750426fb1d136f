/*
 * Copies Unity's time, deltaTime, fixedDeltaTime and fixedTime into same-named fields of the
 * global Lua table LuaTimer, giving Lua a snapshot taken at each call. Nothing is written if Lua
 * is not set up or LuaTimer is not a table.
 */
using UnityEngine;

namespace GameCommon
{
    public class LuaTime
    {
        public static void UpdateTimer()
        {
            if (UnityDLL.LuaCustom.Lua.lua != null)
            {
                UnityDLL.LuaCustom.Lua.lua.LuaGetGlobal("LuaTimer");
                if (UnityDLL.LuaCustom.Lua.lua.lua_istable(-1))
                {
                    UnityDLL.LuaCustom.Lua.lua.LuaPushString("time");
                    UnityDLL.LuaCustom.Lua.lua.LuaPushNumber(Time.time);
                    // After the key and value are pushed, the table sits at index -3. Setting the
                    // field pops both, which leaves the table on top for the next pair.
                    UnityDLL.LuaCustom.Lua.lua.LuaSetTable(-3);

                    UnityDLL.LuaCustom.Lua.lua.LuaPushString("deltaTime");
                    UnityDLL.LuaCustom.Lua.lua.LuaPushNumber(Time.deltaTime);
                    UnityDLL.LuaCustom.Lua.lua.LuaSetTable(-3);

                    UnityDLL.LuaCustom.Lua.lua.LuaPushString("fixedDeltaTime");
                    UnityDLL.LuaCustom.Lua.lua.LuaPushNumber(Time.fixedDeltaTime);
                    UnityDLL.LuaCustom.Lua.lua.LuaSetTable(-3);

                    UnityDLL.LuaCustom.Lua.lua.LuaPushString("fixedTime");
                    UnityDLL.LuaCustom.Lua.lua.LuaPushNumber(Time.fixedTime);
                    UnityDLL.LuaCustom.Lua.lua.LuaSetTable(-3);
                }

                // Clearing the stack to zero also drops the LuaGetGlobal result when it was not a
                // table.
                UnityDLL.LuaCustom.Lua.lua.LuaSetTop(0);
            }
        }

    }
}
