/*
 * Bridges the game to the UCGameSdk calls for login, exit, role reporting and payment. Login sends
 * the returned token and the server id to the login server. The response fills the shared params
 * and account state, and the accountId it yields is later sent with each payment. Payment builds
 * an order map, asks the server to sign a digest of it, then hands the map and that signature to
 * UCGameSdk.pay.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace SDK
{
public class AliBabaSdk : BaseSDK {

	/// <summary>
	/// Null until RecLogin handles a response; GetSign skips null values, so a payment made before
	/// login leaves it out of the digest.
	/// </summary>
	private string accountId;

	private string BakUrl = "/app.php/api/fish/simplified/ali/phone/login";

	public AliBabaSdk():base()
	{
	}

	public override void Login()
	{
		UCGameSdk.login();
	}

	public override void ShowExit()
	{
		UCGameSdk.exitSDK();
	}

	public override void ReportInfo(string[] param)
	{
		SDKParams sdkParams = new SDKParams();
		//角色Id在游戏中的唯一标识--string类型
		sdkParams.Add("roleId",param[2]);
		//角色名称--string类型
		sdkParams.Add("roleName",param[3]);
		//角色等级--long类型
		sdkParams.Add("roleLevel",long.Parse(param[4]));
		//角色创建时间
		sdkParams.Add("roleCTime",0L);
		//游戏服id在游戏中的唯一标识--string类型
		sdkParams.Add("zoneId",param[0]);
		//游戏服名称--string类型
		sdkParams.Add("zoneName","游戏服");
		UCGameSdk.submitRoleData(sdkParams);
	}

	public override void Init()
	{
		base.Init();
		UCGameSdk.initSDK();
	}

	public override void PayValdaRa (string[] param)
	{
		Debug.Log(  "开始支付!"  );
		Dictionary<string,object> map = new Dictionary<string, object> ();
		map.Add ("callbackInfo", param [5]);
		// For example, "6" becomes "6.00".
		map.Add ("amount", float.Parse (param [6]) + ".00");
		map.Add ("notifyUrl", "http://notify.paypartner.example/sdk/pay_special_ali_togame_53.php");
		map.Add ("cpOrderId", param [3]);
		map.Add ("accountId", this.accountId);
		map.Add ("signType", "MD5");
		// 获取签名
		string content = GetSign (map);
		string url = "https://login.fishgame.example/api/fish/simplified/ali/pay/sign" + "?content=" + content;
		NotificationManager.Get ().StartCoroutine(getData ( url, (string x) => {
			Debug.Log("返回数据" + x );
			// The signature is added only after GetSign has run, so it never enters its own
			// digest.
			map.Add ("sign", x);
			UCGameSdk.pay( map);
		}));
	}

	private string GetSign (Dictionary<string, object> mParams)
	{		
		// Keys are sorted, then each non-null pair other than sign and signType is appended as
		// key=value with no separator, such as accountId=7amount=6.00callbackInfo=..., and the
		// result is URI-encoded through Lua.
		var dict = mParams.OrderBy(p => p.Key).ToDictionary(o => o.Key, o => o.Value);
		StringBuilder sb = new StringBuilder();
		foreach (var pair in dict)
		{
			if("sign".Equals(pair.Key) || "signType".Equals(pair.Key))
			{
				continue;
			}

			if (pair.Value != null)
			{
				sb.Append(pair.Key).Append("=").Append(pair.Value);
			}
		}

		Debug.Log("待加密字符:" + sb);
		string content = sb.ToString().Replace ("&", string.Empty);
		return UnityDLL.LuaCustom.Lua.GetFunction ("encodeURI").Call (content) [0].ToString ();
	}

	public override void RecLogin(string s)
	{
		Debug.Log ("SDK登录返回");
		NotificationManager.Get().StartCoroutine(getData ( GetLoginURl (BakUrl) + "?token=" + s + "&serverid=" + GetServerID(), (string x) => {
			Debug.Log("返回数据" + x );
			SingletonObject<Manager.ParamsManager>.Instance.Clear();
            SingletonObject<Manager.ParamsManager>.Instance.AddJson(x);
            SingletonObject<GameCommon.GlobalInfo>.Instance.GetAccount();
            SingletonObject<GameCommon.GlobalInfo>.Instance.CalcPwd();

			accountId = UnityDLL.GameLogic.Common.ByUtil.GetInfo ("accountId");
			Debug.Log("账号:" + accountId);

			UnityDLL.LuaCustom.Lua.Call ("LoginValdara");
		}));
	}

}
}
