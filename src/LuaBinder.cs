/*
 * Builds the Lua table tree for the wrap classes. Each BeginModule opens a table nested in the one
 * still open, and each EndModule closes it, so the calls must stay balanced and keep this nesting.
 */
using System;
using LuaInterface;

/// <summary>
/// Registers the generated bindings, each under its namespace as a nested Lua table.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // A null name opens the global table, so the first three wraps register at the top level.
        L.BeginModule(null);
        ShaderPropertyWrap.Register(L);
        SingletonObject_ResourceManagerWrap.Register(L);
        SpriteAnimationWrap.Register(L);
        L.BeginModule("GameCommon");
        GameCommon_BuildConfigWrap.Register(L);
        L.EndModule();
        L.BeginModule("GameLogic");
        L.BeginModule("BYComponent");
        GameLogic_BYComponent_UICutWrap.Register(L);
        L.EndModule();
        L.BeginModule("Common");
        GameLogic_Common_PositionAnimationWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("GameNet");
        GameNet_NewbieNodeMessageWrap.Register(L);
        L.EndModule();
        // This closes the table opened by BeginModule(null).
        L.EndModule();
    }
}
