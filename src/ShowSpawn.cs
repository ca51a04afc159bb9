using UnityEngine;
using ModTool.Interface;

/// <summary>
/// Visualisation of this spawn position in the editor.
/// </summary>
public class ShowSpawn : ModBehaviour
{
	public enum DrawType{Box, Sphere, Mesh};

	public DrawType drawType = DrawType.Box;
	public Color color = Color.red;
	public float sizeMult = 1f;
	public Vector3 posOffset = Vector3.zero;
	[Space]
	[Tooltip("Mesh to draw if drawType Mesh is selected")]
	public Mesh mesh;


	void OnDrawGizmos()
	{
		// Offset and size are in local space, so the object's scale also applies.
		Gizmos.matrix = transform.localToWorldMatrix;	// must be set to apply rotation
		Gizmos.color = color;

		switch(drawType)
		{
			case DrawType.Box:		Gizmos.DrawCube(posOffset, Vector3.one * sizeMult); 	break;
			// sizeMult is a radius here but the full edge length for the box.
			case DrawType.Sphere:	Gizmos.DrawSphere(posOffset, sizeMult);					break;
			// Covers Mesh and any other value.
			default:				if(mesh) Gizmos.DrawMesh(mesh, posOffset);				break;
		}
	}	
}// cla
