/*
 * Completes the AnZhiSdk login: the plugin's "token:did" string is sent with the server id to the
 * login server, and the reply reloads params and account state before Lua LoginValdara runs.
 */
using UnityEngine;
using System;

namespace SDK{
public class AnZhiSdk:BaseSDK
{
    private string BakUrl = "/app.php/api/fish/simplified/anzhi/phone/login";
	
	public AnZhiSdk():base()
	{
    }
	
	//登陆成功后通知Unity
	//唯一登陆token验证
	public override void RecLogin(string token)
	{
		// A token with fewer than two ':'-separated parts throws IndexOutOfRangeException before
		// any request is made.
		string[] array = token.Split(new char[]{':'});
		NotificationManager.Get().StartCoroutine (getData (GetLoginURl (BakUrl) + "?token=" + array[0] + "&did=" + array[1] + "&serverid=" + GetServerID(), (string x) => {
			Debug.Log("返回数据" + x );
			SingletonObject<Manager.ParamsManager>.Instance.Clear();
            SingletonObject<Manager.ParamsManager>.Instance.AddJson(x);
            SingletonObject<GameCommon.GlobalInfo>.Instance.GetAccount();
            SingletonObject<GameCommon.GlobalInfo>.Instance.CalcPwd();

            UnityDLL.LuaCustom.Lua.Call ("LoginValdara");
			}));
	}
}
}
