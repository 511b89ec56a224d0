// Stand-in for the RageSpline vector-shape component: the spline's points, as the scene fills
// them. RefreshMesh has no mesh to rebuild here.
using System.Collections.Generic;
using UnityEngine;

public interface IRageSpline
{
	int GetPointCount();
	Vector3 GetPosition(int index);
	void SetPoint(int index, Vector3 position);
	void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics);
}

public class RageSpline : MonoBehaviour, IRageSpline
{
	public List<Vector3> points = new List<Vector3>();
	public int GetPointCount() { return points.Count; }
	public Vector3 GetPosition(int index) { return points[index]; }
	public void SetPoint(int index, Vector3 position) { points[index] = position; }
	public void RefreshMesh(bool refreshFillTriangulation, bool refreshEdgeTriangulation, bool refreshPhysics) { }
}
