/*
 * Exposes launch and login parameters from the shared ParamsManager store as typed properties,
 * each mapped to one string key, and writes derived values back into that store. GetAccount writes
 * the filtered user id and may strip colons from the port. CalcPwd builds the password entry from
 * the sign fields, and SelectServer writes the server id, address and port, which the properties
 * then read back. Because the properties and these methods share keys such as cmdUserId, cmdPwd
 * and port, whichever writes last wins. Mac is the one value kept in a field rather than in the
 * store.
 */
using UnityEngine;
using UnityDLL.GameLogic.Common;
using Manager;

namespace GameCommon
{
    public class GlobalInfo : SingletonObject<GlobalInfo>
    {
        public const string TEST_LOGIN_INFO = null;

        /// <summary>
        /// The manager reference is taken once, when this singleton is constructed, and every
        /// member below reads and writes through it.
        /// </summary>
        private ParamsManager paramsMgr = SingletonObject<ParamsManager>.Instance;

        private string mac;

        /// <summary>
        /// Turns a missing value into an empty string instead of null. When the key exists, the
        /// store is queried twice.
        /// </summary>
        public string GetParam(string key)
        {

            if (paramsMgr.GetValue(key) != null)
            {
                return paramsMgr.GetValue(key);
            }

            return "";
        }

        public string IP
        {
            get
            {
                return paramsMgr.GetValue("serverip");
            }
            set
            {
                paramsMgr.AddPair("serverip", value, true);
            }
        }

        public ushort Port
        {
            get
            {
                // ushort.Parse accepts only a plain number from 0 to 65535. A value like ":9250"
                // must be cleaned first, as GetAccount does.
                return ushort.Parse(paramsMgr.GetValue("port"));
            }
            set
            {
                paramsMgr.AddPair("port", value.ToString(), true);
            }
        }

        public string ServerId
        {
            get
            {
                return paramsMgr.GetValue("serverid");
            }
            set
            {
                paramsMgr.AddPair("serverid", value, true);
            }
        }

        public string CMDUserId
        {
            get
            {
                return paramsMgr.GetValue("cmdUserId");
            }
            set
            {
                paramsMgr.AddPair("cmdUserId", value, true);
            }
        }

        public string CMDPwd
        {
            get
            {
                return paramsMgr.GetValue("cmdPwd");
            }
            set
            {
                paramsMgr.AddPair("cmdPwd", value, true);
            }
        }

        public string SN
        {
            get
            {
                return paramsMgr.GetValue("sn");
            }
        }

        public string Icon
        {
            get
            {
                // Removes both fixed head-image prefixes wherever they occur and leaves other text
                // as it is. For example, HEAD_FIXED_URL_2 followed by a/b.jpg becomes a/b.jpg.
                // SmallIcon does the same for small_icon.
                return paramsMgr.GetValue("middle_icon").Replace(GlobalValdara.HEAD_FIXED_URL_1, string.Empty).Replace(GlobalValdara.HEAD_FIXED_URL_2, string.Empty);
            }
        }

        public string SmallIcon
        {
            get
            {
                return paramsMgr.GetValue("small_icon").Replace(GlobalValdara.HEAD_FIXED_URL_1, string.Empty).Replace(GlobalValdara.HEAD_FIXED_URL_2, string.Empty);
            }
        }

        public string LauncherPath
        {
            get
            {
                return paramsMgr.GetValue("LauncherPath");
            }
        }

        public string NodeLogerIP
        {
            get
            {
                return paramsMgr.GetValue("logoutRecord");
            }
        }

        public string PT
        {
            get
            {
                return paramsMgr.GetValue("pt");
            }
        }

        public string RoleName
        {
            get
            {
                return paramsMgr.GetValue("role_name");
            }
        }

        public string ChargeUrl
        {
            get
            {
                return paramsMgr.GetValue("cz");
            }
        }

        public string Mac
        {
            // Unlike the other values, this one lives in a private field and is not written to the
            // parameter store.
            get { return mac; }
            set { mac = value; }
        }

        public bool IsAnchor
        {
            get
            {
                // A null or empty value reads as false. Otherwise the text must parse as an int,
                // and only 1 gives true: "0" or "2" give false, and non-numeric text throws
                // FormatException.
                string value = paramsMgr.GetValue("is_zb");
                if (string.IsNullOrEmpty(value))
                {
                    return false;
                }

                int is_anchor = int.Parse(value);
                return is_anchor == 1;
            }
        }

        public void GetAccount()
        {
            // Without a qid nothing changes, so cmdUserId and port keep whatever was set earlier.
            if (paramsMgr.IsNullOrEmpty("qid")) return;

            paramsMgr.AddPair("cmdUserId", ByUtil.GetFilterName(paramsMgr.GetValue("qid")), true);

            // When the current online version has a positive LoginProgram, colons are removed from
            // the port so the Port getter can parse it. For example, ":9250" becomes "9250".
            if (BuildConfig.Instance.LoginProgram > 0)
            {
                paramsMgr.AddPair("port", paramsMgr.GetValue("port").Replace(":", string.Empty), true);
            } 

        }

        /// <summary>
        /// 计算密码
        /// </summary>
        /// <returns></returns>
        public void CalcPwd()
        {
            int checktype = paramsMgr.GetValueInt("checktype");

            string fcm = paramsMgr.GetValue("fcm");
            string dtime = paramsMgr.GetValue("dtime");
            string sign = paramsMgr.GetValue("sign");

            string pt = paramsMgr.GetValue("pt");
            // Upper-casing makes the PW comparison ignore case. A missing pt becomes empty text,
            // so it takes the prefixed branch.
            if (pt != null) pt = pt.ToUpper();
            else pt = "";

            // For PW, the raw sign value is stored unchanged.
            if (pt != "PW")
            {
                string sso = paramsMgr.GetValue("sso");
                if (sso == null) sso = "";

                string person = paramsMgr.GetValue("person");
                if (person == null) person = "";

                if (checktype == 2)
                {
                    // The sum in parentheses is an int, so checktype 2 yields the prefix 33. For
                    // example, fcm 1, dtime 5, yvl 9 and sign S give 331&5&9&S. Null pieces
                    // concatenate as empty text.
                    sign = (checktype + 31) + fcm + "&" + dtime + "&" + paramsMgr.GetValue("yvl") + "&" + sign;
                }
                else
                {
                    // Any other checktype uses the sum the same way. For example, checktype 0 with
                    // sso A and person B gives 31A&B. sso and person were defaulted to empty text
                    // above.
                    sign = (checktype + 31) + sso + "&" + person;
                }
            }

            // The result overwrites cmdPwd, which the CMDPwd getter then returns.
            paramsMgr.AddPair("cmdPwd", sign, true);

        }



        /// <summary>
        /// 选择服务器
        /// </summary>
        /// <param name="ip"></param>
        public void SelectServer(ServerIP ip)
        {
            // Each case writes the same three keys, with the port as numeric text that Port can
            // parse. An enum value without a case leaves all three keys unchanged.
            switch (ip)
            {
                case ServerIP.内网_27:
                    paramsMgr.AddPair("serverid", "1001000", true);
                    paramsMgr.AddPair("serverip", "192.168.1.27", true);
                    paramsMgr.AddPair("port", "7010", true);
                    break;
                case ServerIP.内网_86:
                    paramsMgr.AddPair("serverid", "86", true);
                    paramsMgr.AddPair("serverip", "192.168.1.86", true);
                    paramsMgr.AddPair("port", "7010", true);
                    break;
                case ServerIP.内网_43:
                    paramsMgr.AddPair("serverid", "1000043", true);
                    paramsMgr.AddPair("serverip", "192.168.1.43", true);
                    paramsMgr.AddPair("port", "7010", true);
                    break;
                case ServerIP.内网_239:
                    paramsMgr.AddPair("serverid", "1000239", true);
                    paramsMgr.AddPair("serverip", "192.168.1.239", true);
                    paramsMgr.AddPair("port", "7010", true);
                    break;
                case ServerIP.外网_S1:
                    paramsMgr.AddPair("serverid", "1050001", true);
                    paramsMgr.AddPair("serverip", "203.0.113.10", true);
                    paramsMgr.AddPair("port", "9250", true);
                    break;
                case ServerIP.内网_214_9250:
                    paramsMgr.AddPair("serverid", "14", true);
                    paramsMgr.AddPair("serverip", "192.168.1.214", true);
                    paramsMgr.AddPair("port", "9250", true);
                    break;
                case ServerIP.内网_214_9251:
                    paramsMgr.AddPair("serverid", "1001214", true);
                    paramsMgr.AddPair("serverip", "192.168.1.214", true);
                    paramsMgr.AddPair("port", "9251", true);
                    break;
                case ServerIP.外网_ban:
                    paramsMgr.AddPair("serverid", "100102", true);
                    paramsMgr.AddPair("serverip", "203.0.113.11", true);
                    paramsMgr.AddPair("port", "9253", true);
                    break;
                case ServerIP.外网_202_9250:
                    paramsMgr.AddPair("serverid", "1050102", true);
                    paramsMgr.AddPair("serverip", "203.0.113.12", true);
                    paramsMgr.AddPair("port", "9250", true);
                    break;
                case ServerIP.斗鱼_测试服:
                    paramsMgr.AddPair("serverid", "100001", true);
                    paramsMgr.AddPair("serverip", "203.0.113.13", true);
                    paramsMgr.AddPair("port", "9250", true);
                    break;
                case ServerIP.通用_外网:
                    paramsMgr.AddPair("serverid", "1000002", true);
                    paramsMgr.AddPair("serverip", "203.0.113.13", true);
                    paramsMgr.AddPair("port", "9251", true);
                    break;

                case ServerIP.自定义:
                    // The 自定义 case copies the three input strings from BuildConfig as they are, so
                    // InputServerPort must hold a plain number for Port to read it back.
                    paramsMgr.AddPair("serverid", BuildConfig.Instance.InputServerId, true);
                    paramsMgr.AddPair("serverip", BuildConfig.Instance.InputServerIP, true);
                    paramsMgr.AddPair("port", BuildConfig.Instance.InputServerPort, true);
                    break;

            }

        }

    }

}
