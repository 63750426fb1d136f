/*
 * Completes QKQKSdk login by sending the plugin's vkey and uid with the server id to the login
 * server, then loading the reply before Lua LoginValdara runs. ReportInfo logs and then forwards
 * to the plugin.
 */
using UnityEngine;
using System;
namespace SDK{
public class QKQKSdk:BaseSDK{

    private string BakUrl = "/app.php/api/fish/simplified/7k7k/phone/login"; 

	public QKQKSdk():base(){
		
	}

	//登陆成功后通知Unity
	public override void RecLogin(string data)
	{		
		// data is "vkey:uid"; with fewer than two parts this throws before any request is made.
		string[] arrays = data.Split(new char[]{':'});
		string vkey = arrays[0];
		string uid = arrays[1];
		NotificationManager.Get().StartCoroutine(getData(GetLoginURl(BakUrl) + "?vkey=" + vkey + "&uid=" + uid + "&serverid=" + GetServerID(), (string x) => {
            Debug.Log("返回数据" + x );
		    SingletonObject<Manager.ParamsManager>.Instance.Clear();
            SingletonObject<Manager.ParamsManager>.Instance.AddJson(x);
            SingletonObject<GameCommon.GlobalInfo>.Instance.GetAccount();
            SingletonObject<GameCommon.GlobalInfo>.Instance.CalcPwd();

            UnityDLL.LuaCustom.Lua.Call ("LoginValdara");
			}));
	}

	public override void ReportInfo (string[] param)
	{
		Debug.Log ("QK QK Report Info");

		base.ReportInfo (param);
	}
}
}
