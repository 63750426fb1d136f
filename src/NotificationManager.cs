using UnityEngine;
using SDK;

/// <summary>
/// Receives the device's messages, sent to the GameObject "NotificationManager", and hands them to
/// the current SDK; also runs the SDK's coroutines.
/// </summary>
public class NotificationManager : MonoBehaviour
{
    public ISDKPlatform CurrentSDK;

    private static NotificationManager _instance;

    public static NotificationManager Get()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("NotificationManager");
            _instance = go.AddComponent<NotificationManager>();
            DontDestroyOnLoad(go);
        }
        return _instance;
    }

    public void RecLogin(string s)
    {
        CurrentSDK.RecLogin(s);
    }

    public void RecPay(string s)
    {
        CurrentSDK.RecPay(s);
    }

    public void Rec(string s)
    {
        CurrentSDK.Rec(s);
    }

    public void RecMac(string mac)
    {
        CurrentSDK.RecMac(mac);
    }

    // The callbacks below only the channel bridges (BaseSDK) have.
    public void Restart(string s)
    {
        if (CurrentSDK is BaseSDK)
            ((BaseSDK)CurrentSDK).Restart(s);
    }

    public void OnPause(string s)
    {
        if (CurrentSDK is BaseSDK)
            ((BaseSDK)CurrentSDK).OnPause(s);
    }

    public void OnResume(string s)
    {
        if (CurrentSDK is BaseSDK)
            ((BaseSDK)CurrentSDK).OnResume(s);
    }

    public void OnStop(string s)
    {
        if (CurrentSDK is BaseSDK)
            ((BaseSDK)CurrentSDK).OnStop(s);
    }

    public void OnDestroy(string s)
    {
        if (CurrentSDK is BaseSDK)
            ((BaseSDK)CurrentSDK).OnDestroy(s);
    }
}
