/*
 * Builds a GET URL by appending dictionary entries as a query string, sends the request
 * synchronously and returns the response body as a string. The ref overload also reports the HTTP
 * status code, and the two-argument overload discards it. Failures are logged instead of thrown,
 * so callers get an empty string.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using System.IO;
using System;
using System.Text;
using UnityEngine.Networking;
namespace GameNet
{
    public class HttpHelper
    {
        /// <summary>
        /// Returns "" and leaves statusCode unchanged when creating, sending or reading the request
        /// fails, because the catch only logs the exception.
        /// </summary>
        public static string Get(string url, Dictionary<string, string> dic, ref int statusCode)
        {
            string result = "";
            HttpWebRequest req = null;
            HttpWebResponse rsp = null;
            Stream stream = null;
            StringBuilder fullurl = GetFullUrl(url, dic);
            try
            {
                req = (HttpWebRequest)WebRequest.Create(fullurl.ToString());
                // HttpWebRequest.Timeout is in milliseconds, so the request gives up after 12
                // seconds.
                req.Timeout = 12000;
                rsp = (HttpWebResponse)req.GetResponse();
                stream = rsp.GetResponseStream();
                statusCode = (int)rsp.StatusCode;

                using (StreamReader sr = new StreamReader(stream))
                {
                    result = sr.ReadToEnd();

                    Debug.Log("result:" + result);
                }
            }
            catch (Exception e)
            {

                Debug.LogError(e.ToString());
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (rsp != null)
                {
                    rsp.Close();
                }
                if (req != null)
                {
                    req.Abort();
                }
            }

            return result;
        }
        public static string Get(string url, Dictionary<string, string> dic)
        {
            int statusCode = 0;
            return Get(url, dic, ref statusCode);
        }
        /// <summary>
        /// For url "base" and entries a=1 and b=2 this gives "base?a=1&amp;b=2", with pairs in the
        /// dictionary's enumeration order; a null or empty dictionary leaves the url unchanged.
        /// </summary>
        public static StringBuilder GetFullUrl(string url, Dictionary<string, string> dic)
        {
            StringBuilder fullUrl = new StringBuilder();
            fullUrl.Append(url);
            if (dic != null && dic.Count > 0)
            {
                fullUrl.Append("?");
                int i = 0;
                foreach (KeyValuePair<string, string> kvp in dic)
                {
                    if (i > 0)
                        fullUrl.Append("&");
                    fullUrl.AppendFormat("{0}={1}", kvp.Key, kvp.Value);//这样的拼接方式，值中不能含= GET方法值中也不能出现各种百分比的编码，剩下的只有编码成16进制进行解码，2进制格式不能含任何与}{,等特殊字符，客户端程序转发也会对他们进行转义
                    i++;
                }
            }
            Debug.Log("url:" + fullUrl.ToString());
            return fullUrl;
        }
    }
}
