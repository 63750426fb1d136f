/*
 * Declares texture size queries as static extern internal calls that take the texture as an
 * argument, named mono, rather than acting on this.
 */
namespace UnityEngine
{
	public partial class Texture : Object
	{
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern int Internal_GetHeight(UnityEngine.Texture mono);
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[WrapperlessIcall]
		public static extern int Internal_GetWidth(UnityEngine.Texture mono);
	}
}
