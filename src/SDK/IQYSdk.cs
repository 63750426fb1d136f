/*
 * Completes IQYSdk login from the plugin's uid, sign and time, loading the server reply into
 * params and account state before Lua LoginValdara runs. ReportInfo and ShowExit log and then
 * forward to the plugin.
 */
using UnityEngine;
using System;

namespace SDK{
public class IQYSdk:BaseSDK
{

    private string BakUrl = "/app.php/api/fish/simplified/iqiyi/phone/login";

	public IQYSdk():base(){
		
	}

	//登陆成功后通知Unity
	public override void RecLogin(string data)
	{		
		Debug.Log("java登录数据");
		// data == uid:sign:time
		string[] arrays = data.Split(new char[]{':'});
		string uid = arrays[0];
		string sign = arrays[1];
		string time = arrays[2];

        NotificationManager.Get().StartCoroutine(getData(GetLoginURl(BakUrl) + "?uid=" + uid + "&sign=" + sign + "&time=" + time + "&serverid=" + GetServerID(), (string x) => {
            // An empty body stops here before the params are cleared, so the previous state stays;
            // failed requests never reach this callback at all.
            if (string.IsNullOrEmpty(x))
            {
                Debug.Log("登录失败!!!!!");
                return;
            }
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
		Debug.Log ("IQY ReportInfo");	

		base.ReportInfo (param);
	}

	public override void ShowExit ()
	{
		Debug.Log ("IQY ShowExit");
		// Unlike the empty base ShowExit, this forwards the call to the plugin.
		pluginJavaObject.Call ("ShowExit",unityJavaObject);
	}
}
}
