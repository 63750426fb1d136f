using UnityEngine;
using UnityEngine.UI;
/// Image class which doesn't show anything.
/// Can be used for raycasting without actually taking time for drawing.
public class Empty4Raycast : MaskableGraphic
{
    protected Empty4Raycast()
    {
        useLegacyMeshGeneration = false;
    }
    /// <summary>
    /// Emits no vertices, so the graphic still takes raycasts but draws nothing.
    /// </summary>
    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        toFill.Clear();
    }
}
