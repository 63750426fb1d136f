/*
 * Completes OppoSdk login: the plugin's token and ssoid go with the server id to the login server,
 * whose reply reloads params and account state before Lua LoginValdara runs.
 */
using UnityEngine;
using System;

namespace SDK{
public class OppoSdk:BaseSDK
{
    private string BakUrl = "/app.php/api/fish/simplified/oppo/phone/login";
	
	public OppoSdk():base(){
		
	}
	
	//登陆成功后通知Unity
	public override void RecLogin(string da)
	{
        // oauthToKen:ssoid
        string[] arrays = da.Split(new char[] { ':' });
        string oauthToKen = arrays[0];
        string ssoid = arrays[1];

        Debug.Log("接收ssoid:" + ssoid);

        // The token is sent under the query name oauthToken; if da has fewer than two parts, the
        // split throws before any request is made.
        NotificationManager.Get().StartCoroutine(getData(GetLoginURl (BakUrl) + "?oauthToken=" + oauthToKen + "&ssoid=" + ssoid + "&serverid=" + GetServerID(), (string x) => {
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
