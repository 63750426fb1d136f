/*
 * Handles BaiduSdk login, exit, session restarts and payment. RecLogin splits "accessToken:uid",
 * keeps the uid and exchanges both for a game login. PayValdaRa then reuses that uid to get a
 * signature and a server time before calling the plugin's Pay.
 */
using UnityEngine;

namespace SDK{
public class BaiduSdk:BaseSDK
{
    private string BakUrl = "/app.php/api/fish/simplified/baidu/phone/login"; 
    private string testUrl = "http://203.0.113.10:8071/app_dev.php/api/fish/simplified/baidu/phone/login";
	/// <summary>
	/// Set by RecLogin; it is null in pay queries until a login string has arrived.
	/// </summary>
	private string uid;

	public BaiduSdk():base(){

	}


	//登陆成功后通知Unity
	public override void RecLogin(string s)
	{
        Debug.LogError("SDK登录返回");
        string[] array = s.Split(new char[]{':'});
		uid = array [1];
        NotificationManager.Get().StartCoroutine(getData(GetLoginURl(BakUrl) + "?uid=" + array[1] + "&accessToken=" + array[0] + "&serverid=" + GetServerID(), (string x) => {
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
		pluginJavaObject.Call ("ShowExit",unityJavaObject);
	}

	/// <summary>
	/// Status "1" returns to the login scene, "2" logs in again after an account switch, and any
	/// other value is only logged.
	/// </summary>
	public override void Restart(string s)
	{
        if (s == "1")
        {
			UnityDLL.LuaCustom.Lua.Call ("QuitToLoginScene");
			Debug.Log ("百度 登录状态失效 Loginout");
        } else if(s == "2"){
			UnityDLL.LuaCustom.Lua.Call ("ChangeAccountReLogin");
			Debug.Log ("百度 切换账号成功 重新登录");
		}else{
			Debug.Log (" 百度 Restart : " + s);
		}
	}

    public override void PayValdaRa(string[] param)
    {

		string server_id = param [0];
		string c_time = param [1];
		string role_id = param [2];
		string order_id = param [3];
		// Only the subject is URI-encoded for the query; the raw param[4] is what goes to the
		// plugin.
		string subject = UnityDLL.LuaCustom.Lua.GetFunction ("encodeURI").Call (param[4]) [0].ToString ();
		string server_name = param [5];
		string amount = param [6];
		string server_zone = param [7];
		string role_name = param [8];
		string shop_id = param [9];

        string ext = "1";
		string url = "https://login.fishgame.example/app.php/api/fish/simplified/sq/union/sdk/pay/sign?game_id=4";
        // game_coin is ten times amount, so "6" gives 60, and int.Parse throws on a non-integer
        // amount. ss starts with '&' because url already carries a query.
        string ss = "&uid=" + uid + "&sid=" + server_name + "&actor_id=" + server_id + "&order_no=" + order_id + "&money=" + amount + "&game_coin=" + (int.Parse(amount)*10).ToString() + "&product_id=" + shop_id + "&subject=" + subject + "&time=" + c_time + "&ext=" + ext;
        
        NotificationManager.Get().StartCoroutine(getData(url + ss, (string data) => {
            // The server replies "sign|time"; both parts go into payParams, and the plugin's Pay
            // receives that array in this order.
            string[] arrays = data.Split(new char[] { '|' });
            string sign = arrays[0];
            string timeServer = arrays[1];

            Debug.Log("Baidu PayDouYu返回数据:Sign" + sign + "timeServer" + timeServer);

            string[] payParams = new string[]{ order_id, shop_id, param[4], amount, server_name, server_id, role_name, sign, ext, timeServer};
            pluginJavaObject.Call("Pay", unityJavaObject, payParams);
        }));
    }
}

}
