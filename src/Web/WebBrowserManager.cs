/*
 * Puts a device browser behind a persistent singleton, so game code and Lua can open a URL, set a
 * size, close the browser and register callbacks. Browser messages come in through RecMsg: "close"
 * triggers the closed callbacks, and any other text goes to the response callbacks. WebBrowserBase
 * keeps a C# form and a Lua form of each callback and invokes the C# one first, then the Lua one.
 */
using UnityEngine;
using System;
using System.Net.Sockets;
using LuaInterface;
namespace Web
{
    /// <summary>
    /// Lazily created singleton on a persistent GameObject that forwards calls to m_browser, the
    /// device browser it holds from its creation.
    /// </summary>
    public class WebBrowserManager : MonoBehaviour
    {
        WebBrowserBase m_browser = new AndroidWebBrowser();

        #region 单例
        private static WebBrowserManager _instance;
        public static WebBrowserManager Instance
        {  
            get  
            {  
                // The first access creates the GameObject. AddComponent runs Awake at once, so the
                // browser's OnInit has already run when Instance returns, and DontDestroyOnLoad
                // keeps the object across scene loads.
                if (_instance == null)  
                {  
                    GameObject go = new GameObject("WebBrowserManager");//创建游戏实体  
                    _instance = go.AddComponent<WebBrowserManager>();//绑定脚本到实体  
                    DontDestroyOnLoad(go);  
                }  
                return _instance;  
            }  
        } 
        #endregion 

        void Awake()
        {
            if (m_browser != null)
                m_browser.OnInit();
        }

        public void RecMsg(string msg)
        {
            if ("close" == msg)
            {//目前已知web关闭时会发送该消息
                m_browser.OnBeenClosed();
            }
            else
            {
                m_browser.OnRecMsg(msg);
            }
        }
        public void OpenUrl(string url)
        {
            m_browser.OpenUrl(url);
        }

        public void Close()
        {
            // The callbacks are cleared before closing, so no listener registered earlier is
            // called for this close or for any later message until new listeners are set.
            m_browser.OnResponseEvent = null;
            m_browser.OnBrowserClosedEvent = null;
            m_browser.lua_OnResponseEvent = null;
            m_browser.lua_OnBrowserClosedEvent = null;
            m_browser.Close();
        }
        public void SetSize(int width, int height)
        {
            m_browser.SetSize(width,height);
        }

        /// <summary>
        /// Each setter assigns instead of adding, so only the latest C# listener and the latest Lua
        /// listener are kept for each event.
        /// </summary>
        public void SetOnClosedListener(Action action)
        {
            m_browser.OnBrowserClosedEvent = action;
        }

        public void SetOnResponseListener(Action<string> action)
        {
            m_browser.OnResponseEvent = action;
        }
        public void SetOnClosedListenerLua(LuaFunction func)
        {
            m_browser.lua_OnBrowserClosedEvent = func;
        }

        public void SetOnResponseListenerLua(LuaFunction func)
        {
            m_browser.lua_OnResponseEvent = func;
        }

        /// <summary>
        /// Unity does not call a method named OnUpdate on its own, so the browser is polled only
        /// when some caller invokes this.
        /// </summary>
        public void OnUpdate()
        {
            if (m_browser != null)
                m_browser.OnUpdate();
        }
    }

    public abstract class WebBrowserBase
    {
        public Action<string> OnResponseEvent;
        public Action OnBrowserClosedEvent;
        public LuaFunction lua_OnResponseEvent;
        public LuaFunction lua_OnBrowserClosedEvent;
        public abstract void OnInit ();
		public abstract void OpenUrl(string url);
		public abstract void Close();
        public int Width { get; set; }
        public int Height { get; set; }
		/// <summary>
		/// Only stores the size; nothing in this class applies it to a browser.
		/// </summary>
		public void SetSize(int width, int height){
			Width = width;
			Height = height;
		}
        public virtual void OnUpdate() { 

        }

        public virtual void OnBeenClosed()
        {
            if (OnBrowserClosedEvent != null)
                OnBrowserClosedEvent();
			if (lua_OnBrowserClosedEvent != null)
				lua_OnBrowserClosedEvent.Call();
        }

        public void OnRecMsg(string msg)
        {
            if (OnResponseEvent != null)
                OnResponseEvent(msg);
			if (lua_OnResponseEvent != null)
				lua_OnResponseEvent.Call(msg);
        }
    }
}
