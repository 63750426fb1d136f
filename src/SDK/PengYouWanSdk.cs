/*
 * Completes PengYouWanSdk login from the plugin's "token:uid" string and forwards exit to the
 * plugin.
 */
using UnityEngine;
using System;
namespace SDK{
public class PengYouWanSdk:BaseSDK
{
    private string BakUrl = "/app.php/api/fish/simplified/pengyouwan/phone/login";
	
	public PengYouWanSdk():base(){
	}
	
	//登陆成功后通知Unity
	public override void RecLogin(string s)
	{
        Debug.LogError("SDK登录返回");
        string[] array = s.Split(new char[]{':'});

        // tid is always 1. The reply clears and reloads params, then updates account state, then
        // Lua LoginValdara runs, in that order.
        NotificationManager.Get().StartCoroutine(getData(GetLoginURl (BakUrl) + "?tid=1&token=" + array[0] + "&uid=" + array[1] + "&serverid=" + GetServerID(), (string x) => {
            Debug.Log("返回数据" + x );
			SingletonObject<Manager.ParamsManager>.Instance.Clear();
            SingletonObject<Manager.ParamsManager>.Instance.AddJson(x);
            SingletonObject<GameCommon.GlobalInfo>.Instance.GetAccount();
            SingletonObject<GameCommon.GlobalInfo>.Instance.CalcPwd();
            
            UnityDLL.LuaCustom.Lua.Call ("LoginValdara");
		}));

	}
	
	public override void ShowExit()
	{
		
		Debug.Log("C# ShowExit被调用");

		// Base ShowExit does nothing, so this override is what makes an exit reach the plugin.
		pluginJavaObject.Call ("ShowExit",unityJavaObject);
	}
}
}
