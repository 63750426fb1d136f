/*
 * Reports a player's progress node at most once per node per process, and only on outer-net
 * builds. When the game server is connected, the report goes through the Lua CommonMsg.SendNode
 * function. Otherwise it is sent as an HTTP GET to the node logger address on a new thread. A
 * separate helper reads a break node from a streaming-assets file, and when the current node
 * matches it the helper logs out if connected and then quits.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Threading;
using GameNet;
using UnityDLL;
using UnityDLL.LuaCustom;
using GameCommon;
using System.IO;


namespace GameNet
{
public class NewbieNodeMessage
{
    /// <summary>
    /// Holds nodes that were already reported. A node is added before the HTTP thread starts, so a
    /// request that fails is not retried.
    /// </summary>
    static HashSet<int> sended = new HashSet<int>();
    static LuaInterface.LuaTable table;
    static LuaInterface.LuaFunction func;
    public static string NewbieNodeReq(int curnode)
    {
        if (!BuildConfig.Instance.OuterNet)
        {
            return null;
        }

        if (sended.Contains(curnode))
            return null;
        string account = GlobalInfo.Instance.CMDUserId;
		Debug.Log("NewbieNodeReq:" + curnode +"\tplatform:"+ BuildConfig.Instance.Cur_Platform_Flag + "\tserverId:" + GlobalInfo.Instance.ServerId + "\tip:" + GlobalInfo.Instance.IP + "\taccount:" + account);
		if (GameServer.Instance.IsConnected()) {
			// The Lua table and function are looked up on first use and then cached in the statics
			// for later calls.
			if (table == null)
				table = Lua.lua.GetTable ("CommonMsg", true);
			if (func == null)
				func = table.GetLuaFunction ("SendNode");
			func.Call (BuildConfig.Instance.Cur_Platform_Flag,curnode,GlobalInfo.Instance.ServerId);
			sended.Add(curnode);
			return null;
		} else {
			Dictionary<string, string> dic = new Dictionary<string, string>();
			dic.Add("pt", GlobalInfo.Instance.PT);
			// The account value joins PT and the user id with the U+001F control character.
			dic.Add("account",GlobalInfo.Instance.PT + "\u001F" + account);
			dic.Add("node", "0");
			dic.Add("school", "0");
			dic.Add("curnode",curnode.ToString());
			dic.Add("nodex", "0");
			dic.Add("nodey", "0");
			dic.Add("onlinetime","0");
			dic.Add("serverid", GlobalInfo.Instance.ServerId);
			dic.Add("client", BuildConfig.Instance.Cur_Platform_Flag.ToString());
			sended.Add(curnode);
			new Thread(() =>
			{
				try
				{
					string result = GameNet.HttpHelper.Get(GameCommon.GlobalInfo.Instance.NodeLogerIP, dic);
					Debug.Log("result:" + result);
				}
				catch (System.Exception e)
				{
					Debug.LogError("result:" + e.ToString());
				}
			}).Start();
			return null;
		}

    }

    static int breakNode = -1;
    static int GetBreakNode()
    {
        // A value of -1 means the break node is not loaded yet. Only the first line of
        // node_break.txt is parsed, and int.Parse throws if that line is not an integer.
        if (breakNode == -1)
        {
            using (StreamReader sr = new StreamReader(GameCommon.GameConst.StreamingPath + "/node_break.txt"))
            {
                breakNode = int.Parse(sr.ReadLine());
            }
        }
        return breakNode;
    }
    static void CheckBreak(int curnode)
    {
        Debug.Log(GetBreakNode() + "\t"+curnode);
        if (GetBreakNode() == curnode)
        {
            if (GameServer.IsConnected_())
            {
                GameServer.Logout_();
                UnityDLL.GameLogic.Common.ByUtil.ApplicationQuit();
            }
            else 
            {
                UnityDLL.GameLogic.Common.ByUtil.ApplicationQuit();
            }
        }
    }
}
}
