/*
 * Implements ISDKPlatform for Windows with empty bodies for nearly every member, so calls into it
 * succeed without doing anything. Only GetDataStatistics hands back an object, and only
 * OnLoginSuccess has an effect, writing a log line.
 */
using UnityEngine;
using LuaInterface;
using DG.Tweening;
using GameLogic;

namespace SDK
{
    public class WindowsSDKImp : ISDKPlatform
    {
        /// <summary>
        /// Members written as ISDKPlatform.Name can be called only through an ISDKPlatform
        /// reference, not through a WindowsSDKImp variable.
        /// </summary>
        void ISDKPlatform.Init()
        {
        }

        void ISDKPlatform.Login()
        {
        }

        public void ShowSplash()
        {

        }

        public void ShowExit()
        {

        }

        public void GetMac()
        {

        }
        public void RecMac(string mac)
        {

        }

        void ISDKPlatform.PayValdaRa(string[] param)
        {

        }

        public void Call(string name, string param)
        {

        }

        void ISDKPlatform.Rec(string s)
        {

        }

        void ISDKPlatform.RecLogin(string s)
        {

        }

        void ISDKPlatform.RecPay(string s)
        {

        }

        void ISDKPlatform.SetPower()
        {

        }

        void ISDKPlatform.ShockScreen(int time)
        {

        }

        /// <summary>
        /// Created once along with each WindowsSDKImp, so every call to GetDataStatistics returns
        /// this same instance.
        /// </summary>
        private IDataStatistics m_DataStatistics = new DataStatisticsEmptyImpl();

        public IDataStatistics GetDataStatistics()
        {
            return m_DataStatistics;
        }

        public void OpenUrlByDefaultBrowser(string url)
        {

        }

        public void Logout()
        {

        }

        public void ReportInfo(string[] param)
        {
          
        }

        /// <summary>
        /// The only work here is the log line.
        /// </summary>
        public void OnLoginSuccess()
        {
            Debug.Log("OnLoginSuccess");
        }
    }
}
