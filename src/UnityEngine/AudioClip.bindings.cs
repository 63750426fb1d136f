/*
 * Declares audio clip queries as extern internal calls with no managed body, so the host runtime
 * supplies each value. WrapperlessIcall marks them for direct calls.
 */
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern AudioClip Convert(UnityEngine.Object o);
		/// <summary>
		/// These are named like property getters but declared as plain methods, so callers write
		/// clip.get_channels(), not clip.channels.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public extern int get_channels();
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public extern int get_frequency();
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public extern float get_length();
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public extern int get_samples();
	}
}
