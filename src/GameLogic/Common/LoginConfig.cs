/*
 * Static read-only shortcuts to the GlobalInfo singleton's IP, Port and ServerId. They are read
 * afresh on every access, so later changes there are seen here.
 */
using GameCommon;

namespace GameLogic.Common
{
    public class LoginConfig
    {
        public static string IP
        {
            get { return SingletonObject<GlobalInfo>.Instance.IP; }
        }


        public static ushort Port
        {
            get { return SingletonObject<GlobalInfo>.Instance.Port; }
        }

        public static string ServerId
        {
            get { return SingletonObject<GlobalInfo>.Instance.ServerId; }
        }
    }
}
