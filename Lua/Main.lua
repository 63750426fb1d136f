-- The Lua side that the C# calls or reads. Run by UnityDLL.LuaCustom.Lua.Start after the bindings are registered.
-- encodeURI, pb_conf and LuaTimer are the program's own. CommonMsg.SendNode, LoginValdara, QuitToLoginScene and
-- ChangeAccountReLogin are plain stand-ins for the game's Lua layer, which is not in this repo: they log and count
-- the hand-off.

-- Percent-encodes the UTF-8 bytes of s: A-Z a-z 0-9 - _ . ~ are kept, every other byte becomes %XX (upper-case hex).
function encodeURI(s)
  return (string.gsub(tostring(s), "[^A-Za-z0-9%-_%.~]", function(c)
    return string.format("%%%02X", string.byte(c))
  end))
end

-- The filtered word list (AssetsManager splits it on '|').
pb_conf = {
  pb = "傻逼|操你妈|他妈的|王八蛋|混蛋|fuck|shit|bitch|asshole|bastard",
}

-- Filled by GameCommon.LuaTime.UpdateTimer each frame.
LuaTimer = { time = 0, deltaTime = 0, fixedDeltaTime = 0, fixedTime = 0 }

-- Stand-in: messages to the game server. A node report is logged and kept.
CommonMsg = {}

function CommonMsg.SendNode(platform, node, serverId)
  print("CommonMsg.SendNode", platform, node, serverId)
  CommonMsg.lastNode = { platform, node, serverId }
end

-- Stand-ins: where the C# hands control to the game's Lua layer; each logs and counts its calls.
Handoff = { LoginValdara = 0, QuitToLoginScene = 0, ChangeAccountReLogin = 0 }

function LoginValdara()
  Handoff.LoginValdara = Handoff.LoginValdara + 1
  print("LoginValdara called")
end

function QuitToLoginScene()
  Handoff.QuitToLoginScene = Handoff.QuitToLoginScene + 1
  print("QuitToLoginScene called")
end

function ChangeAccountReLogin()
  Handoff.ChangeAccountReLogin = Handoff.ChangeAccountReLogin + 1
  print("ChangeAccountReLogin called")
end
