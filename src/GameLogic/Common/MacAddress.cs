/*
 * Its single static method returns a fixed string literal and queries nothing.
 */
namespace GameLogic.Common
{
    public class MacAddress
    {
        public static string GetMacAddressByNetBios()
        {
            return "";
        }
    }
}
