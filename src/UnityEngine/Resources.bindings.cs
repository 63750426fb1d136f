/*
 * Declares a static extern internal call that takes a System.Type and returns
 * UnityEngine.Object[], so callers cast each element.
 */
namespace UnityEngine
{
	public sealed partial class Resources
	{
		[System.Runtime.CompilerServices.MethodImpl (System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
		[UnityEngineInternal.TypeInferenceRule (UnityEngineInternal.TypeInferenceRules.ArrayOfTypeReferencedByFirstArgument)]
		[WrapperlessIcall]
		public static extern UnityEngine.Object[] FindObjectsOfTypeAll(System.Type type);
	}
}
