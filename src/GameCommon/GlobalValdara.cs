/*
 * Holds fixed platform link and key constants, which GlobalInfo uses to strip head-image prefixes,
 * plus a server id conversion.
 */
using UnityEngine;

namespace GameCommon
{
    public class GlobalValdara
    {

        //斗鱼关注地址
        public const string REC_ADDRESS_URL = "http://wan.platform.example/action/zt/";
        public const string CHECK_REC_ADDRESS_URL = "http://wan.platform.example/action/zt/";
        //key
        public const string REC_ADDRESS_KEY = "REC_ADDRESS_KEY_PLACEHOLDER";

        public const string HEAD_FIXED_URL_1 = "http://wan.platform.example/action/api/get_head_image.php?url=";
        public const string HEAD_FIXED_URL_2 = "https://img.platform.example/upload/";

        /// <summary>
        /// Keeps the last three decimal digits. For example, 1050001 gives 1 and 1000239 gives 239.
        /// </summary>
        public static int ConvertSID(int serverid)
        {
            return serverid%1000;
        }

    }

}
