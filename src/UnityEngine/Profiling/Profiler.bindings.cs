/*
 * Repeats the memory queries in the UnityEngine.Profiling namespace as static extern internal
 * calls and adds a long-returning size query. Both classes are named Profiler with matching
 * signatures, so code importing both namespaces must qualify the name.
 */
namespace UnityEngine.Profiling
{
	
	public sealed class Profiler
	{
		/// <summary>
		/// This returns long where GetRuntimeMemorySize returns int, so object sizes beyond
		/// int.MaxValue fit in the result.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern long GetRuntimeMemorySizeLong(UnityEngine.Object o);
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern int GetRuntimeMemorySize(UnityEngine.Object o);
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
