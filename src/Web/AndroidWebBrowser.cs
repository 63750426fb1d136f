using UnityEngine;

namespace Web
{
    /// <summary>
    /// Opens and closes web pages through the device's plugin; the page's messages come back as
    /// RecMsg on the GameObject "WebBrowserManager".
    /// </summary>
    public class AndroidWebBrowser : WebBrowserBase
    {
        private AndroidJavaObject unityJavaObject;
        private AndroidJavaObject pluginJavaObject;

        public override void OnInit()
        {
            AndroidJavaClass javaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            unityJavaObject = javaClass.GetStatic<AndroidJavaObject>("currentActivity");
            pluginJavaObject = new AndroidJavaObject("com.plugin.pw.MainActivity");
        }

        public override void OpenUrl(string url)
        {
            pluginJavaObject.Call("OpenWebView", unityJavaObject, url, Width, Height);
        }

        public override void Close()
        {
            pluginJavaObject.Call("CloseWebView", unityJavaObject);
        }
    }
}
