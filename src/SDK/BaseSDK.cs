/*
 * Shared base for the platform SDK classes. It holds the Android bridge objects, forwards most
 * calls to the plugin's MainActivity, and gives subclasses URL helpers and a coroutine-based HTTP
 * fetch. Init must run first, since it creates the Java objects that every forwarding method uses.
 * The plugin calls back into RecLogin, RecMac, Rec and the other string handlers.
 */
using UnityEngine;
using System.Collections;
using System;
namespace SDK
{
public class BaseSDK : ISDKPlatform{
	//此处存SDK的公共部分
    public const string LoginIP = "https://login.fishgame.example"; // 登录服务器IP
    public const string PayIP = "https://login.fishgame.example"; // 支付服务器IP
    
	protected AndroidJavaClass javaClass;
	protected AndroidJavaObject unityJavaObject;
	protected AndroidJavaObject pluginJavaObject;

    /// <summary>
    /// Returned by GetDataStatistics; subclasses may assign another implementation.
    /// </summary>
    protected IDataStatistics m_DS = new DataStatisticsEmptyImpl();

	public BaseSDK(){
		
	}

    /// <summary>
    /// A non-empty LoginAPI is returned as it is and bakurl is ignored; otherwise bakurl is
    /// appended to LoginIP.
    /// </summary>
    public string GetLoginURl(string bakurl)
    {
		if (!string.IsNullOrEmpty (GameCommon.LoginDataInterface.LoginAPI))
        {
			return GameCommon.LoginDataInterface.LoginAPI;
        }

        return LoginIP + bakurl;
    }

    public string GetServerID()
    {
		if (!string.IsNullOrEmpty (GameCommon.LoginDataInterface.LoginServerId))
        {
			return GameCommon.LoginDataInterface.LoginServerId;
        }

        // This is the server id used when LoginServerId is empty.
        return "1";
    }
    
	/// <summary>
	/// Yields until the request finishes, then gives the body text to callback. On an error only
	/// the error is logged and callback never runs, so the login and pay handlers simply do not
	/// fire.
	/// </summary>
	protected IEnumerator getData(string url, Action<string> callback)
	{
		Debug.Log ("getData参数");
		// Only the part before '?' is logged, which keeps query values such as tokens out of the
		// log.
		Debug.Log (url == null ? null : url.Split ('?')[0]);
		using (WWW w = new WWW(url))
		{
			yield return w;

			// A failed request (no connection or an error status) is not passed on as an answer.
			if (!string.IsNullOrEmpty(w.error))
			{
				Debug.LogError ("getData: " + w.error);
				yield break;
			}
			if(callback != null)
			{
				callback(w.text);
			}
		}
	}

	public virtual void RecLogin(string s)
	{

	}
	public virtual void Restart(string s)
	{

	}

	public virtual void OnPause(string s)
	{
		
	}
	public virtual void OnResume(string s)
	{
		
	}

	public virtual void OnDestroy(string s)
	{
		
	}

	public virtual void OnStop(string s)
	{
		
	}
	public virtual void RecPay(string s)
	{
		
	}

    public virtual void Rec(string s)
    {
        // Only "quit" is handled here; any other message is ignored.
        if (s == "quit")
        {
            LuaInterface.LuaFunction func = UnityDLL.LuaCustom.Lua.GetFunction("QuitToLoginScene");
            func.Call();
        }
    }

	public virtual void Init()
	{
		Debug.Log ("调用SDK Init()");
		javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		unityJavaObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Every forwarding method below calls through this object and throws
		// NullReferenceException if Init has not run.
		pluginJavaObject = new AndroidJavaObject("com.plugin.pw.MainActivity");
		pluginJavaObject.Call ("SetReLogin", unityJavaObject);
		GetMac ();
	}
	public virtual void Login()
	{		
		pluginJavaObject.Call ("Login", unityJavaObject);
	}
	public virtual void SetPower()
	{
		pluginJavaObject.Call ("SetPower", unityJavaObject);
	}
	public virtual void ShockScreen(int time)
	{
		pluginJavaObject.Call ("ShockScreen", unityJavaObject, time);
	}
	public virtual void ShowSplash()
	{	
		pluginJavaObject.Call ("ShowSplash", unityJavaObject);
	}
	public virtual void ShowExit()
	{		
	}
	public virtual void GetMac()
	{
		pluginJavaObject.Call ("GetMac", unityJavaObject);
	}
	public virtual void RecMac(string mac)
	{		
		SingletonObject<GameCommon.GlobalInfo>.Instance.Mac = mac;
	}
	public virtual void PayValdaRa(string[] param)
	{
		pluginJavaObject.Call ("Pay", unityJavaObject, param);
	}

	public virtual void Call(string name, string param)
	{
		pluginJavaObject.Call (name, unityJavaObject, param);
	}

	/// <summary>
	/// 设置数据统计接口的实现
	/// </summary>
	public virtual IDataStatistics GetDataStatistics()
	{
		return m_DS;
	}

    public void OpenUrlByDefaultBrowser(string url)
    {
    }

	public virtual void Logout()
	{
		pluginJavaObject.Call ("Logout", unityJavaObject, string.Empty);
	}

	public virtual void ReportInfo(string[] param)
	{
		pluginJavaObject.Call ("ReportInfo", unityJavaObject, param);
	}


	public void OnLoginSuccess()
	{
		
	}

 

}
}
