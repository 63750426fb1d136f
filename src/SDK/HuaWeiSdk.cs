/*
 * Handles HuaWeiSdk login and the plugin's requests for a payment signature. Login fields arrive
 * as a ':'-joined string and go to the login server. Signature requests come through Rec, and the
 * server's sign is handed back to the plugin's RecSign.
 */
using System;
using UnityEngine;

namespace SDK{
public class HuaWeiSdk:BaseSDK
{
    private string BakUrl = "/app.php/api/fish/simplified/huawei/phone/login";
    private string TestURL = "http://login.fishgame.example/app.php/api/fish/simplified/huawei/phone/login";

	public HuaWeiSdk():base()
	{
		
	}

   public override void Rec(string s)
    {
        // Any message containing ':' stays here and never reaches base.Rec. Of those, only a
        // '#'-separated message whose first part is GetSign, such as GetSign#data, starts a
        // request.
        if (s.Contains(":"))
        {
            string[] array = s.Split(new char[] { '#' });
            
            if (array[0] == "GetSign")
            {
                string content = UnityDLL.LuaCustom.Lua.GetFunction("encodeURI").Call(array[1])[0].ToString();
                NotificationManager.Get().StartCoroutine(getData("https://login.fishgame.example/api/fish/simplified/huawei/pay/login" + "?content=" + content, (string x) =>
                {
                    Debug.Log("sign:" + x);
                    pluginJavaObject.Call("RecSign", unityJavaObject, x);
                }));
            }
        }
        else
        {
            base.Rec(s);
        }
    }


	//登陆成功后通知Unity
	//唯一登陆token验证
	public override void RecLogin(string da)
	{		
        // data == ts:playerId:playerLevel:playerSSign
        string[] arrays = da.Split(new char[] { ':' });
        // A login string with fewer than four parts throws IndexOutOfRangeException.
        string serverTs = arrays[0];
        string playerId = arrays[1];
        string playerLevel = arrays[2];
        // Only the sign is URI-encoded through Lua; the other fields go into the query as
        // received.
        string playerSSign = UnityDLL.LuaCustom.Lua.GetFunction("encodeURI").Call(arrays[3])[0].ToString();

        string serviceID = GetServerID();

        NotificationManager.Get().StartCoroutine(getData(GetLoginURl(BakUrl) + "?ts=" + serverTs + "&playerId=" + playerId + "&playerLevel=" + playerLevel + "&playerSSign=" + playerSSign + "&serverid=" + serviceID, (string x) =>
        {
            Debug.Log("返回数据" + x);
			SingletonObject<Manager.ParamsManager>.Instance.Clear();
            SingletonObject<Manager.ParamsManager>.Instance.AddJson(x);
            SingletonObject<GameCommon.GlobalInfo>.Instance.GetAccount();
            SingletonObject<GameCommon.GlobalInfo>.Instance.CalcPwd();

            UnityDLL.LuaCustom.Lua.Call("LoginValdara");
        }));
	}


}
}
