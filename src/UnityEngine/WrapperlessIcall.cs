using System;

namespace UnityEngine
{
    // This attribute will mark an internal call as being a ICall that does not have a backing C++ wrapper function and should be be directly ICalled instead.
    internal class WrapperlessIcall : Attribute
    {
        /// <summary>
        /// The attribute carries no data. Only its presence on a method matters.
        /// </summary>
        public WrapperlessIcall() {}
    }
}
