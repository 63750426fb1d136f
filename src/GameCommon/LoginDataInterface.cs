/*
 * Fetches login settings over HTTP. RequestLoginData signs its three inputs with an MD5 of their
 * concatenation plus a fixed key and sends them to formal_url. On status 200 it reads the JSON
 * reply into a dictionary and keeps only login_api and server_id, in LoginAPI and LoginServerId.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameCommon
{
    public class LoginDataInterface
    {
        public const string key = "LOGIN_SIGN_KEY_PLACEHOLDER";

        public const string test_url = "http://203.0.113.14:8071/app_dev.php/api/lieyu/simplified/ios/loginApi";

        public const string formal_url = "https://web.login.example/app.php/api/lieyu/simplified/ios/loginApi";

        public static string LoginAPI;

        public static string LoginServerId;

        public static void RequestLoginData(string platId,string appVersion,string time)
        {
            Debug.Log(string.Format("开始请求登录数据... platId:{0}  appVersion:{1}  time:{2}", platId, appVersion, time));
            // The order matters: time, then platId, then appVersion, then key. For example, time
            // 100, platId 7 and appVersion 1.0 hash the text 10071.0 followed by the key.
            string md5 = Util.md5(time+platId+appVersion+key);

            Dictionary<string,string> postData = new Dictionary<string, string>();
            postData.Add("platId",platId);
            postData.Add("appVersion",appVersion);
            postData.Add("time",time);
            postData.Add("sign",md5);

            int statusCode = -1;
            string ret = GameNet.HttpHelper.Get(formal_url, postData,ref statusCode);
            Debug.Log("StatusCode:"+statusCode+"\tResult:"+ret);
            // On any other status the method returns early, and both static fields keep their
            // earlier values.
            if(statusCode!=200)
                return;

            Dictionary<string, string> kv = new Dictionary<string, string>();

            JsonReader jsonReader = new JsonReader(ret);
            JsonReader.KeyValue oneKey = null;
            while ((oneKey = jsonReader.Read()) != null)
            {
                // For a repeated key the first value wins, and later ones are only logged.
                if(!kv.ContainsKey(oneKey.key))
                    kv.Add(oneKey.key, oneKey.value);
                else
                    Debug.Log("key重复:"+oneKey.key);
            }

            if (kv.ContainsKey("login_api"))
                LoginAPI = kv["login_api"];
            if (kv.ContainsKey("server_id"))
                LoginServerId = kv["server_id"];

            Debug.Log("LoginAPI:" + LoginAPI);
            Debug.Log("LoginServerId:" + LoginServerId);
        }
    }
}
