/*
 * Declares the type tags for values exchanged with Lua, and a struct that holds one value in the
 * field its tag selects.
 */
using Network;
using System;

namespace UnityDLL.LuaCustom
{
    public enum LuakvType
    {
        /// <summary>
        /// NULL is -1, so the real kinds start at 0.
        /// </summary>
        NULL = -1,
        String = 0,
        Integer = 1,
        Number = 2,
        Boolean = 3,
        Array = 4,
        Table = 5
    }

    public struct ValInfo
    {
        public int type;
        public int lenType;
        public int iVal;
        public double dbVal;
        public byte[] strBytes;
        public Network.Net.TBinaryData tempData;
        public int tblIdx;
        public string tblFilter;
    }
}
