/*
 * Declares the memory queries of UnityEngine.Profiler as static extern internal calls, so no
 * managed code runs and each value comes straight from the host runtime.
 */
namespace UnityEngine
{
	public sealed class Profiler
	{
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern int GetRuntimeMemorySize(UnityEngine.Object o);
		/// <summary>
		/// The totals are returned as uint, so a value above uint.MaxValue cannot be represented by
		/// these signatures.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern uint GetTotalAllocatedMemory();
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern uint GetTotalReservedMemory();
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern uint GetTotalUnusedReservedMemory();
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern uint get_usedHeapSize();
	}
}
