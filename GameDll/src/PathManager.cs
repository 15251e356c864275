/*
 * Loads a triangle navigation mesh from a binary file and answers movement queries on it in the
 * X-Z plane: finding the triangle under a point, snapping off-mesh points to a boundary edge,
 * sliding a move along a boundary and finding a path. LoadData returns the mesh and SetPath
 * installs it as the static m_PathData that every query reads. FindPath snaps both ends and checks
 * the straight line against boundary edges. Only when that line is blocked does it run a
 * predecessor search over neighbouring triangles and pull the corridor taut with OptimizePath. The
 * search keeps its state in static fields and on the shared triangle objects, so calls must not
 * overlap.
 */
using UnityEngine;
using System.Collections.Generic;

internal static class PathManager 
{
	///寻路数据
	internal class PathData
	{
		/// <summary>
		/// Indexed by the uint vertex indices stored in each triangle; it stays null when LoadData
		/// stops early.
		/// </summary>
		internal Vector3[]  m_vVertex;			//顶点数据
		internal PathTriangle[] m_Triangles;	//三角形数据
	}
	
	///寻路三角形
	internal class PathTriangle
	{
		internal bool		m_bBlock;	 			///是否阻挡
		internal uint[]		m_uVertexIndex;			///三个顶点索引
		/// <summary>
		/// A slot holding uint.MaxValue means no neighbour; the code pairs slot i with the edge
		/// from vertex i to vertex (i+1)%3.
		/// </summary>
		internal uint[]		m_uTriangleIndex;		///相邻的三个三角形索引
		/// <summary>
		/// Its sign does not matter to GetIntersect, which divides one dot product with it by
		/// another.
		/// </summary>
		internal Vector3	m_vNormal;				///法线

		internal uint		m_uSelfIndex;					///自己的索引
		/// <summary>
		/// Written by the search; uint.MaxValue means not reached yet, and the start triangle
		/// points to itself.
		/// </summary>
		internal uint 		m_uPathLastTriangle; 	///寻路最近的三角形索引
		/// <summary>
		/// Cumulative length from the start point to the midpoint of the edge this triangle was
		/// entered by; for the end triangle it also includes the final leg to the end point.
		/// </summary>
		internal float		m_fPathDistance; 		///寻路最近的距离
    }

	/// <summary>
	/// Triangles are appended whenever their distance improves, so one triangle can appear more
	/// than once and be expanded again.
	/// </summary>
	private static List<PathTriangle> m_ListSearchTriangle = new List<PathTriangle>();	///递归搜索寻路的三角形集合

	private static PathManager.PathData m_PathData;		///寻路数据

	/// <summary>
	/// Set by FindPath before the search so that CalcDistanceRecursively can read them.
	/// </summary>
	private static uint m_uEndIndex;		///寻路终点三角形索引
	private static Vector3 m_vStart;		///寻路起点
	private static Vector3 m_vEnd;			///寻路终点

	/// <summary>
	/// Reads a uint vertex count followed by x, y, z floats per vertex, then a uint triangle count
	/// followed by six uints per triangle: three vertex indices and three neighbour indices. A
	/// missing reader or a stream shorter than the two counts yields a PathData with null arrays,
	/// which the guarded queries treat as no mesh.
	/// </summary>
	internal static PathManager.PathData LoadData(string strPath)
	{
		PathManager.PathData path = new PathManager.PathData();

		System.IO.BinaryReader reader = GameFile.GetBinaryReader(strPath, true);
		if (reader == null)
			return path;

		if (reader.BaseStream.Length < 8)
		{
			reader.Close();
			return path;
		}

		//读取顶点数据
		uint count = reader.ReadUInt32();
		path.m_vVertex = new Vector3[count];
		for (uint index = 0; index < count; index++)
		{
			path.m_vVertex[index].x = reader.ReadSingle();
			path.m_vVertex[index].y = reader.ReadSingle();
			path.m_vVertex[index].z = reader.ReadSingle();
        }

		//读取三角形数据
		count = reader.ReadUInt32();
		path.m_Triangles = new PathTriangle[count];
		for (uint index = 0; index < count; index++)
		{
			PathTriangle triangle = new PathTriangle();
			// The file carries no block flag, so every triangle loads as walkable.
			triangle.m_bBlock = false;
			triangle.m_uSelfIndex = index;
			triangle.m_uVertexIndex = new uint[3];
			triangle.m_uTriangleIndex = new uint[3];
			triangle.m_uVertexIndex[0] = reader.ReadUInt32();
			triangle.m_uVertexIndex[1] = reader.ReadUInt32();
			triangle.m_uVertexIndex[2] = reader.ReadUInt32();
			triangle.m_uTriangleIndex[0] = reader.ReadUInt32();
			triangle.m_uTriangleIndex[1] = reader.ReadUInt32();
			triangle.m_uTriangleIndex[2] = reader.ReadUInt32();

            // Cross product of the edges v0-v1 and v0-v2; for a degenerate triangle this is a zero
            // vector, which Unity's Normalize leaves at zero.
            triangle.m_vNormal = Vector3.Cross(
                path.m_vVertex[triangle.m_uVertexIndex[0]] - path.m_vVertex[triangle.m_uVertexIndex[1]],
                path.m_vVertex[triangle.m_uVertexIndex[0]] - path.m_vVertex[triangle.m_uVertexIndex[2]]);
            triangle.m_vNormal.Normalize();

            path.m_Triangles[index] = triangle;
        }
		reader.Close();

		return path;
	}

	internal static void SetPath(PathManager.PathData path)
	{
		// Every query reads this field, so a result of LoadData must be passed here before any
		// query.
		m_PathData = path;
	}

	/// <summary>
	/// Builds two GameObjects that share the full vertex array: walkable triangles in grey and
	/// blocked ones in magenta. The old objects are destroyed by name before the data is checked,
	/// so a call with no mesh installed just clears the display.
	/// </summary>
	internal static void CreateDebugPath()
	{
		//寻路三角形可行走的Mesh
		{
			GameObject pathGameObject = GameObject.Find("DebugPathValid");
			if (pathGameObject != null)
				GameObject.DestroyImmediate(pathGameObject);
		}

		//寻路三角形不可行走的Mesh
		{
			GameObject pathGameObject = GameObject.Find("DebugPathInvalid");
			if (pathGameObject != null)
				GameObject.DestroyImmediate(pathGameObject);
		}

        if (m_PathData == null || m_PathData.m_vVertex == null || m_PathData.m_Triangles == null)
        {
            return;
        }

		//寻路三角形可行走的Mesh
		{
			GameObject pathGameObject = new GameObject("DebugPathValid");
			// Counted first so the index array holds exactly three ints per matching triangle.
			int triangleCount = 0;
			for (int triangleIndex = 0; triangleIndex < m_PathData.m_Triangles.Length; ++triangleIndex)
			{
				if (m_PathData.m_Triangles[triangleIndex].m_bBlock == false)
					triangleCount++;
			}

			MeshRenderer renderer = pathGameObject.AddComponent<MeshRenderer>();
			renderer.material.shader = Shader.Find("Diffuse");
			renderer.material.color = new Color(0.5f, 0.5f, 0.5f);
			MeshFilter mf = pathGameObject.AddComponent<MeshFilter>();
			mf.sharedMesh = new Mesh();
			mf.sharedMesh.vertices = m_PathData.m_vVertex;

			int[] indices = new int[triangleCount * 3];
			int index = 0;
			for (int triangleIndex = 0; triangleIndex < m_PathData.m_Triangles.Length; ++triangleIndex)
			{
				if (m_PathData.m_Triangles[triangleIndex].m_bBlock == false)
				{
					indices[index * 3] = (int)m_PathData.m_Triangles[triangleIndex].m_uVertexIndex[0];
					indices[index * 3 + 1] = (int)m_PathData.m_Triangles[triangleIndex].m_uVertexIndex[1];
					indices[index * 3 + 2] = (int)m_PathData.m_Triangles[triangleIndex].m_uVertexIndex[2];
					index++;
				}
			}
			mf.sharedMesh.triangles = indices;
		}

		//寻路三角形不可行走的Mesh
		{
			GameObject pathGameObject = new GameObject("DebugPathInvalid");
			int triangleCount = 0;
			for (int triangleIndex = 0; triangleIndex < m_PathData.m_Triangles.Length; ++triangleIndex)
			{
				if (m_PathData.m_Triangles[triangleIndex].m_bBlock)
					triangleCount++;
			}
			
			MeshRenderer renderer = pathGameObject.AddComponent<MeshRenderer>();
			renderer.material.shader = Shader.Find("Diffuse");
			renderer.material.color = new Color(1.0f, 0.0f, 1.0f);
			MeshFilter mf = pathGameObject.AddComponent<MeshFilter>();
			mf.sharedMesh = new Mesh();
			mf.sharedMesh.vertices = m_PathData.m_vVertex;
			
			int[] indices = new int[triangleCount * 3];
			int index = 0;
			for (int triangleIndex = 0; triangleIndex < m_PathData.m_Triangles.Length; ++triangleIndex)
			{
				if (m_PathData.m_Triangles[triangleIndex].m_bBlock)
				{
					indices[index * 3] = (int)m_PathData.m_Triangles[triangleIndex].m_uVertexIndex[0];
					indices[index * 3 + 1] = (int)m_PathData.m_Triangles[triangleIndex].m_uVertexIndex[1];
					indices[index * 3 + 2] = (int)m_PathData.m_Triangles[triangleIndex].m_uVertexIndex[2];
					index++;
				}
			}
			mf.sharedMesh.triangles = indices;
		}
	}
    
	//寻路三角形的索引是否有效
	private static bool IsValidTriangleIndex(uint uIndex)
	{
		// Any value other than uint.MaxValue indexes m_Triangles directly, and a blocked triangle
		// counts as invalid as well.
		return uIndex != uint.MaxValue && m_PathData.m_Triangles[uIndex].m_bBlock == false;
	}

	//计算两个点的直线距离(X, Z)
	private static float GetLength2D(Vector3 v1, Vector3 v2)
	{
		// Vector3 is a struct passed by value, so zeroing y here gives the X-Z distance without
		// touching the caller's vectors.
		v1.y = 0.0f;
		v2.y = 0.0f;
		return Vector3.Distance(v1, v2);
	}

	//判断两个线段是否交点(X, Z)
	private static bool IntersectLine(Vector3 t1, Vector3 t2, Vector3 v1, Vector3 v2)
	{
		// Solves t1 + a(t2 - t1) = v1 + b(v2 - v1) by Cramer's rule: intersectFactor is a along
		// t1→t2 and scanFactor is b along v1→v2. A zero denominator means parallel or collinear
		// segments, reported as no crossing. Example in (x,z): (0,0)→(2,0) against (1,-1)→(1,1)
		// gives denominator -4 and a = b = 0.5, a crossing at (1,0); touching at an end point
		// counts.
		float denominator = (t2.x - t1.x) * (v1.z - v2.z) - (v1.x - v2.x) * (t2.z - t1.z);
		if (denominator != 0.0f)
		{
			float intersectFactor = ((v1.x - t1.x) * (v1.z - v2.z) - (v1.x - v2.x) * (v1.z - t1.z)) / denominator;
			float scanFactor = ((t2.x - t1.x) * (v1.z - t1.z) - (v1.x - t1.x) * (t2.z - t1.z)) / denominator;
			return (intersectFactor >= 0 && intersectFactor <= 1 && scanFactor >= 0 && scanFactor <= 1);
		}

		return false;
	}

	//判断两个线段的交点和范围(X, Z)
	private static bool IntersectLine(Vector3 t1, Vector3 t2, Vector3 v1, Vector3 v2, ref Vector3 vPos, bool bExtend)
	{
		float denominator = (t2.x - t1.x) * (v1.z - v2.z) - (v1.x - v2.x) * (t2.z - t1.z);
		if (denominator != 0.0f)
		{
			float intersectFactor = ((v1.x - t1.x) * (v1.z - v2.z) - (v1.x - v2.x) * (v1.z - t1.z)) / denominator;
			float scanFactor = ((t2.x - t1.x) * (v1.z - t1.z) - (v1.x - t1.x) * (t2.z - t1.z)) / denominator;
			// With bExtend set, the crossing of the infinite lines is returned whatever the
			// factors are; only x and z of vPos are written.
			if (bExtend)
			{
				vPos.x = t1.x + intersectFactor * (t2.x - t1.x);
				vPos.z = t1.z + intersectFactor * (t2.z - t1.z);
				return true;
			}
			else if (intersectFactor >= 0 && intersectFactor <= 1 && scanFactor >= 0 && scanFactor <= 1)
			{
				vPos.x = t1.x + intersectFactor * (t2.x - t1.x);
				vPos.z = t1.z + intersectFactor * (t2.z - t1.z);
				return true;
			}
		}

		return false;
	}

	//判断线的哪一边(X, Z)
	private static bool LineSide(Vector3 t1, Vector3 t2, Vector3 vPos)
	{
		// Sign of the 2D cross product of (t2 - t1) and (vPos - t1), with points on the line
		// returning true. Example: for t1 (0,0) and t2 (1,0) in (x,z), vPos (0,-1) gives -1, so
		// true; vPos (0,1) gives false.
		return (vPos.z - t1.z) * (t2.x - t1.x) - (vPos.x - t1.x) * (t2.z - t1.z) <= 0.0f;
	}

	///获取三角形两边中点
	private static Vector3 GetMiddlePoint(PathTriangle triangle, int nIndex)
	{
		Vector3 v1 = m_PathData.m_vVertex[triangle.m_uVertexIndex[nIndex]];
		// Edge nIndex runs from vertex nIndex to the next one, wrapping 2 back to 0; the midpoint
		// keeps the averaged height.
		Vector3 v2 = m_PathData.m_vVertex[triangle.m_uVertexIndex[nIndex == 2 ? 0 : nIndex + 1]];
		return (v1 + v2) / 2.0f;
	}

	//递归计算路径和距离
	private static void CalcDistanceRecursively(PathTriangle triangle)
	{
		// FindPath calls this for each entry of m_ListSearchTriangle while this method appends to
		// that list. Each walkable neighbour is offered the path through this triangle, and a
		// neighbour takes it when it is unreached or the new length is shorter.
		for (int index = 0; index < 3; ++index)
		{
			uint uNewIndex = triangle.m_uTriangleIndex[index];
			if (IsValidTriangleIndex(uNewIndex) == false)
				continue;

			PathTriangle newTriangle = m_PathData.m_Triangles[uNewIndex];
			// Only the start triangle has itself as predecessor, so this keeps the search from
			// re-entering the start.
			if (newTriangle.m_uPathLastTriangle == uNewIndex)
				continue;

			// Skips stepping straight back into the triangle this one was entered from.
			if (triangle.m_uPathLastTriangle == newTriangle.m_uSelfIndex)
				continue;

			Vector3 start = m_vStart;
			Vector3 end = m_vEnd;
			float length = triangle.m_fPathDistance;

			//获取起始的点
			PathTriangle lastTriangle = m_PathData.m_Triangles[triangle.m_uPathLastTriangle];
			for (int indexTriangle = 0; indexTriangle < 3; ++indexTriangle)
			{
				if (lastTriangle.m_uTriangleIndex[indexTriangle] == triangle.m_uSelfIndex)
				{
					start = GetMiddlePoint(lastTriangle, indexTriangle);
					break;
				}
			}

			//获取结束的点
			for (int indexTriangle = 0; indexTriangle < 3; ++indexTriangle)
			{
				// end is the midpoint of the shared edge, taken from the neighbour's own numbering
				// of it.
				if (newTriangle.m_uTriangleIndex[indexTriangle] == triangle.m_uSelfIndex)
				{
					end = GetMiddlePoint(newTriangle, indexTriangle);
					break;
				}
			}

			// Example: this triangle has distance 3, its entry midpoint is (0,0,0) and the
			// shared-edge midpoint is (4,0,0), so length is 7; an unreached neighbour takes 7 and
			// is queued.
			length += Vector3.Distance(start, end);

			//如果新的距离小于旧距离, 或者旧距离无效
			if (IsValidTriangleIndex(newTriangle.m_uPathLastTriangle) == false || length < newTriangle.m_fPathDistance)
			{
				// The end triangle is never queued, so the search does not spread past it.
				if (uNewIndex != m_uEndIndex)
				{
					newTriangle.m_fPathDistance = length;
					newTriangle.m_uPathLastTriangle = triangle.m_uSelfIndex;
					m_ListSearchTriangle.Add(newTriangle);
				}
				else
				{
					// The outer test compared a length without this last leg against a stored
					// value that includes it, so the comparison is repeated once the leg is added.
					length += Vector3.Distance(end, m_vEnd);

					if (length < newTriangle.m_fPathDistance || IsValidTriangleIndex(newTriangle.m_uPathLastTriangle) == false)
					{
						newTriangle.m_fPathDistance = length;
						newTriangle.m_uPathLastTriangle = triangle.m_uSelfIndex;
					}
				} 
			}
		}
	}

	//获取最后一个三角形的一个顶点的点
	private static Vector3 GetTrianglePoint(PathTriangle triangleStart, PathTriangle triangleNext, bool bLeft)
	{
		// Finds the edge of triangleNext shared with triangleStart and returns one end of it
		// pulled 0.1 inward along the edge, so the path keeps that margin from the corner.
		// Example: e1 (0,0,0) and e2 (2,0,0) give (0.1,0,0) as the left point and (1.9,0,0) as the
		// right.
		for (int index = 0; index < 3; ++index)
		{
			if (triangleNext.m_uTriangleIndex[index] == triangleStart.m_uSelfIndex)
			{
				Vector3 e1 = m_PathData.m_vVertex[triangleNext.m_uVertexIndex[index == 2 ? 0 : index + 1]];
				Vector3 e2 = m_PathData.m_vVertex[triangleNext.m_uVertexIndex[index]];
				Vector3 dir = e2 - e1;
				dir.Normalize();
				if (bLeft)
					return e1 = e1 + dir * 0.1f;
				else
					return e2 = e2 - dir * 0.1f;
			}
        }

		// Reached only when triangleNext does not list triangleStart as a neighbour; the first
		// vertex comes back so the caller still gets a point.
		MainLoop.LogError("Invalid GetTrianglePoint");
		return m_PathData.m_vVertex[triangleNext.m_uVertexIndex[0]];
	}

	//摊平寻路曲张
	private static List<Vector3> OptimizePath(List<Vector3> listLeft, List<Vector3> listRight, Vector3 vStart)
	{
		// Funnel over the portal lists: vStart is the current apex, indexLeft and indexRight are
		// the portals forming the funnel's sides, and indexNext is the portal being tested. When
		// the next point on one side passes the other side, that other side's point becomes the
		// new apex and is added to the result.
		List<Vector3> result = new List<Vector3>();
		result.Add(vStart);

		int indexLeft = 0;
		int indexRight = 0;
		int indexNext = 1;
		// Both lists end with the end point, and the loop stops before emitting it. With a single
		// portal pair, as when start and end share a triangle, only vStart is returned.
		while (indexNext < listLeft.Count && indexNext < listRight.Count)
		{
			Vector3 vLeft1 = listLeft[indexLeft];
			Vector3 vLeft2 = listLeft[indexNext];
			Vector3 vRight1 = listRight[indexRight];
			Vector3 vRight2 = listRight[indexNext];

			// A side point within 0.01 of the apex gives no direction, so that side just advances
			// to the next portal.
			if (Vector3.Distance(vStart, vRight1) > 0.01f)
			{
				if (LineSide(vRight1, vStart, vRight2))
				{
					if (LineSide(vLeft1, vStart, vRight2))
					{
						// The apex moves to the left corner, the 0.01 check keeps duplicate points
						// out, and both sides restart at the portal after the new apex.
						vStart = vLeft1;
						if (Vector3.Distance(result[result.Count - 1], vStart) > 0.01f)
							result.Add(vStart);

						indexLeft = indexLeft + 1;
						indexRight = indexLeft;
						indexNext = indexLeft + 1;
						// Skips the left test and the increment below, because indexNext already
						// follows the new apex.
						continue;
					}
					else
					{
						indexRight = indexNext;
						vRight1 = vRight2;
					}
				}
			}
			else
			{
				indexRight = indexNext;
				vRight1 = vRight2;
			}

			if (Vector3.Distance(vStart, vLeft2) > 0.01f)
			{
				if (LineSide(vStart, vLeft1, vLeft2))
				{
					if (LineSide(vStart, vRight1, vLeft2))
					{
						vStart = vRight1;
						if (Vector3.Distance(result[result.Count - 1], vStart) > 0.01f)
							result.Add(vStart);

						// With the increment at the end of the loop, indexNext ends one past the
						// new sides, the same restart as on the right branch.
						indexLeft = indexRight + 1;
						indexRight = indexRight + 1;
						indexNext = indexRight;
					}
					else
					{
						indexLeft = indexNext;
					}
				}
			}
			else
			{
				indexLeft = indexNext;
			}

			indexNext++;
		}

		return result;
	}

	//是否需要寻路(判断起点到终点的直线中是否有不通行的三角形)
	private static bool NeedSearch(Vector3 vStart, Vector3 vEnd)
	{
		// Checks every triangle: an edge whose neighbour slot is empty or blocked is a boundary,
		// and any crossing of the X-Z segment from start to end means a search is needed.
		foreach (PathTriangle triangle in m_PathData.m_Triangles)
		{
			for (int index = 0; index < 3; ++index)
			{
				if (IsValidTriangleIndex(triangle.m_uTriangleIndex[index]) == false)
				{
					Vector3 v1 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index]];
					Vector3 v2 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index == 2 ? 0 : index + 1]];
					if (IntersectLine(vStart, vEnd, v1, v2))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	//求横坐标最近的垂线的点(X, Z)
	private static Vector3 IntersectNearestLine(Vector3 v1, Vector3 v2, Vector3 vPos)
	{
		// Foot of the perpendicular from vPos onto the line in X-Z, with slope k. A vertical edge
		// (equal x) is handled separately. Y is returned as 0.
		if (v2.x == v1.x)
			return new Vector3(v1.x, 0.0f, vPos.z);
		// Example: v1 (0,0), v2 (2,2) and vPos (2,0) in (x,z) give k = 1, x = (0 + 0 + 2) / 2 = 1
		// and z = 1, the foot (1,1).
		float k = (v2.z - v1.z) / (v2.x - v1.x);
		float x = (k * k * v1.x + k * (vPos.z - v1.z) + vPos.x) / (k * k + 1);
		float z = k * (x - v1.x) + v1.z;
		return new Vector3(x, 0.0f, z);
	}

	//求一个在线段上的点(X, Z)
	private static Vector3 GetPointInLine(Vector3 v1, Vector3 v2, Vector3 vPos)
	{
		float minX = v1.x < v2.x ? v1.x : v2.x;
		float maxX = v1.x > v2.x ? v1.x : v2.x;
		float minZ = v1.z < v2.z ? v1.z : v2.z;
		float maxZ = v1.z > v2.z ? v1.z : v2.z;

		// Inclusive bounds, so a point on an axis-aligned edge stays on it; points outside snap
		// to the nearer end point.
		if (vPos.x >= minX && vPos.x <= maxX && vPos.z >= minZ && vPos.z <= maxZ)
		{
			// The X-Z distance from v1 is carried along the edge's 3D direction, so the point lies
			// on the edge and takes its height from the edge.
			float length = GetLength2D(vPos, v1);
			Vector3 dir = v2 - v1;
			dir.Normalize();
			return v1 + dir * length;
		}
		else
		{
			// Outside the box the nearer end point by X-Z distance is returned; a tie gives v2.
			if (GetLength2D(vPos, v1) < GetLength2D(vPos, v2))
			{
				return v1;
			}
			else
			{
				return v2;
			}
		}
	}

	//判断是否在三角形内
	private static bool IntersectTriangle(PathTriangle triangle, Vector3 vPos)
	{
		Vector3 v1 = m_PathData.m_vVertex[triangle.m_uVertexIndex[0]];
		Vector3 v2 = m_PathData.m_vVertex[triangle.m_uVertexIndex[1]];
		Vector3 v3 = m_PathData.m_vVertex[triangle.m_uVertexIndex[2]];
		// The point must lie on the LineSide-true side of all three edges, which holds inside or
		// on the border only for the winding the data uses. Example: (0,0), (1,0), (0,-1) in (x,z)
		// contains (0.2,-0.2), but the same triangle listed in reverse order does not.
		return LineSide(v1, v2, vPos) && LineSide(v2, v3, vPos) && LineSide(v3, v1, vPos);
	}
	//获取三角形和point向下交叉的位置
	private static Vector3 GetIntersect(PathTriangle triangle, Vector3 vPos)
	{
		// Drops a vertical ray from vPos onto the triangle's plane, where t is the signed drop.
		// Example: a plane at height 2 and vPos at height 5 give t = 3 and a point at height 2,
		// with either sign of the normal.
		float t = Vector3.Dot(m_PathData.m_vVertex[triangle.m_uVertexIndex[0]] - vPos, triangle.m_vNormal) / Vector3.Dot(triangle.m_vNormal, Vector3.down);
		return vPos + t * Vector3.down;
	}
	//获取到三角形的最近距离
	internal static float GetNearestDistance(Vector3 vPos, PathTriangle triangle)
	{
		// Returns 0 when vPos lies over the triangle in X-Z, whatever its height; otherwise it
		// returns the smallest 3D distance to a point found on each edge.
		if (LineSide(m_PathData.m_vVertex[triangle.m_uVertexIndex[0]], m_PathData.m_vVertex[triangle.m_uVertexIndex[1]], vPos)
		   && LineSide(m_PathData.m_vVertex[triangle.m_uVertexIndex[1]], m_PathData.m_vVertex[triangle.m_uVertexIndex[2]], vPos)
		   && LineSide(m_PathData.m_vVertex[triangle.m_uVertexIndex[2]], m_PathData.m_vVertex[triangle.m_uVertexIndex[0]], vPos))
		{
			return 0.0f;
		}

		float minDistance = float.MaxValue;
		{ // 求 Y 三个边
			for (int index = 0; index < 3; ++index)
			{
				Vector3 v1 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index]];
				Vector3 v2 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index == 2 ? 0 : index + 1]];
				Vector3 vNearest = IntersectNearestLine(v1, v2, vPos);
				vNearest = GetPointInLine(v1, v2, vNearest);

				// Re-places the clamped point on the edge at its X-Z distance from v1, so the 3D
				// distance is measured to a point with the edge's height.
				float length = GetLength2D(vNearest, v1); //算百分比
				Vector3 dir = v2 - v1;
				dir.Normalize();
				vNearest = v1 + dir * length;

				//算距离 
				float distance = Vector3.Distance(vPos, vNearest);
				if (distance < minDistance)
				{
					minDistance = distance;
				}
			}
		}

		return minDistance;
	}

	//传入位置是否可用(是否在三角形内, 如果不可用, 返回最靠近的)
	internal static void GetNearestValidPos(ref Vector3 vPos, ref uint uIndex)
	{
		// When vPos lies over some triangle it is left as it is and only uIndex is set, even if
		// that triangle is blocked. Otherwise each boundary edge that LineSide(v2, v1) accepts is
		// tried, and vPos moves to the closest clamped foot, with uIndex set to that edge's
		// triangle. If no edge qualifies, both keep their values and uIndex stays uint.MaxValue.
		uIndex = GetTriangleIndex(vPos);
		if (uIndex == uint.MaxValue)
		{
			float minDistance = float.MaxValue;
			// vNearest keeps the original position, so every edge is measured from the same point
			// even after vPos is overwritten.
			Vector3 vNearest = vPos;
			foreach (PathTriangle triangle in m_PathData.m_Triangles)
			{
				for (int index = 0; index < 3; ++index)
				{
					if (IsValidTriangleIndex(triangle.m_uTriangleIndex[index]) == false)
					{
						Vector3 v1 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index]];
						Vector3 v2 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index == 2 ? 0 : index + 1]];
						if (LineSide(v2, v1, vNearest))
						{
							Vector3 v = IntersectNearestLine(v1, v2, vNearest);
							v = GetPointInLine(v1, v2, v);
							float length = Vector3.Distance(v, vNearest);
							if (length < minDistance)
							{
								minDistance = length;
								vPos = v;
								uIndex = triangle.m_uSelfIndex;
							}
						}
					}
				}
			}
		}
	}

    //获取所在寻路三角形
    internal static uint GetTriangleIndex(Vector3 vPos)
    {
        if (m_PathData == null || m_PathData.m_vVertex == null || m_PathData.m_Triangles == null)
        {
            return uint.MaxValue;
        }

        // Among triangles whose X-Z footprint contains vPos, blocked ones included, this picks the
        // one whose plane is vertically closest, so stacked floors resolve by height. Example:
        // floors at heights 0 and 5 under a point at 4.5 give 4.5 and 0.5, so the upper one wins;
        // ties keep the earlier index.
        uint uIndex = uint.MaxValue;
        float minDistance = float.MaxValue;
        for (uint index = 0; index < m_PathData.m_Triangles.Length; ++index)
        {
            if (IntersectTriangle(m_PathData.m_Triangles[index], vPos))
            {
                Vector3 vIntersect = GetIntersect(m_PathData.m_Triangles[index], vPos);
                float dis = Vector3.Distance(vIntersect, vPos);
                if (dis < minDistance)
                {
                    minDistance = dis;
                    uIndex = index;
                }
            }
        }

        return uIndex;
    }

    //获取随机点
    internal static Vector3 RandomPosition()
	{
        if (m_PathData == null || m_PathData.m_vVertex == null || m_PathData.m_Triangles == null)
        {
            return Vector3.zero;
        }

		// Unity's integer Random.Range excludes its upper bound, so an index from 0 to Length-2 is
		// drawn, and the mesh vertex comes back as it is.
		int iPointIndex = UnityEngine.Random.Range(0, m_PathData.m_vVertex.Length - 1);
		return m_PathData.m_vVertex[iPointIndex];
    }

	//移动
	internal static bool MoveSide(Vector3 vStart, Vector3 vDir, float fMoveLength, ref Vector3 vResult)
	{
        if (m_PathData == null || m_PathData.m_vVertex == null || m_PathData.m_Triangles == null)
        {
            return false;
        }

		// Height is cleared so the boundary tests work in X-Z; vEnd lies 10000 move lengths out so
		// the ray reaches the nearest boundary ahead however far away it is.
		vStart.y = 0.0f;
		Vector3 vEnd = vStart + vDir * fMoveLength * 10000;
		
		int iTriangleLineIndex = -1;
		float fTriangleLineDis = float.MaxValue;
		Vector3 vTriangleV1 = Vector3.zero;
		Vector3 vTriangleV2 = Vector3.zero;
		
		Vector3 vIntersect = new Vector3(vEnd.x, 0, vEnd.z);
		foreach (PathTriangle triangle in m_PathData.m_Triangles)
		{
			for (int index = 0; index < 3; ++index)
			{
				if (IsValidTriangleIndex(triangle.m_uTriangleIndex[index]) == false)
				{
					Vector3 v1 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index]];
					Vector3 v2 = m_PathData.m_vVertex[triangle.m_uVertexIndex[index == 2 ? 0 : index + 1]];
					//判一下起点是不是在线的右侧
					if (LineSide(v1, v2, vStart) && IntersectLine(vStart, vEnd, v1, v2, ref vIntersect, false))
					{
						// Among edges with the start on their LineSide-true side, the closest
						// crossing along the ray is kept; iTriangleLineIndex only records that one
						// was found.
						float fLen = GetLength2D(vIntersect, vStart);
						if (fLen < fTriangleLineDis)
						{
							iTriangleLineIndex = index;
							fTriangleLineDis = fLen;
							
							vTriangleV1 = v1;
							vTriangleV2 = v2;
						}
					}
				}
			}
		}

		//如果有与边界的线的交点
		if (iTriangleLineIndex >= 0)
		{
			//边界线与起点的距离
			float fBoderLineLen = fTriangleLineDis;
			//原来的移动距离
			float fMoveLen = fMoveLength;
			//如果起点离边界线不是很近
			if (fBoderLineLen > 0.1f)
			{
				// Moves up to the boundary but not past it, taking the scene height from
				// SceneManager.GetHeight, and returns true without sliding if that spot is
				// walkable. The clamp compares fMoveLength with an X-Z distance, so the move stops
				// exactly at the boundary only when vDir has unit X-Z length.
				fMoveLen = fMoveLength;
				//如果移动距离大于 边界线与起点的距离
				if (fMoveLen > fBoderLineLen)
				{
					fMoveLen = fBoderLineLen;
				}

				if (fMoveLen > 0)
				{
					vResult = SceneManager.GetHeight(vStart + vDir * fMoveLen);
					if (IsValidTriangleIndex(GetTriangleIndex(vResult)))
					{
						return true;
					}
				}
			}

			//验算角度
			float normalAngle = Mathf.PI / 2.0f;
			// Slide direction and distance come from the angle between the boundary edge (v1 to
			// v2) and the move: at 90 degrees there is no slide, and when parallel the full move
			// length is used. Example: 45 degrees slides half of fMoveLength towards v2, and 135
			// degrees slides half towards v1.
			Vector2 LineDir = new Vector2(vTriangleV2.x - vTriangleV1.x, vTriangleV2.z - vTriangleV1.z);
			Vector2 vDirect = new Vector2(vDir.x, vDir.z);
			
			float angle = Mathf.PI / 180.0f * Vector2.Angle(LineDir, vDirect);

			//钝角
			if (angle > Mathf.PI / 2.0f)
			{
				vDir = vTriangleV1 - vTriangleV2;
				fBoderLineLen = (angle - normalAngle) / normalAngle * fMoveLength;
			}
			//锐角
			else
			{
				vDir = vTriangleV2 - vTriangleV1;
				fBoderLineLen =  (normalAngle - angle) / normalAngle * fMoveLength;
			} 
			
			vDir.Normalize();
			fMoveLen = fMoveLength;
			// The angle factor lies between 0 and 1, so fBoderLineLen never exceeds fMoveLength
			// and the slide is that factor times the move.
			if (fMoveLen > fBoderLineLen)
			{
				fMoveLen = fBoderLineLen;
			}
			
			vResult = SceneManager.GetHeight(vStart + vDir * fMoveLen);
			// A slide that lands off walkable ground leaves vResult at vStart; true still reports
			// that a boundary lay ahead.
			if (IsValidTriangleIndex(GetTriangleIndex(vResult)) == false)
			{
				vResult = vStart;
			}
			
			return true;
		}

		// No boundary lies ahead, so the move is straight and false is returned, falling back to
		// vStart if the target is not over a walkable triangle.
		vResult = vStart + vDir * fMoveLength;
		if (IsValidTriangleIndex(GetTriangleIndex(vResult)) == false)
		{
			vResult = vStart;
		}

		return false;
	}

    //查找寻路
    internal static List<Vector3> FindPath(Vector3 vStart, Vector3 vEnd)
    {
        // Returns null when no mesh is installed, when either end cannot be placed on the mesh, or
        // when the search never reaches the end triangle.
        if (m_PathData == null || m_PathData.m_vVertex == null || m_PathData.m_Triangles == null)
        {
            return null;
        }

        //传来的点可能不可用, 修正过来
        uint uStartIndex = uint.MaxValue;
        uint uEndIndex = uint.MaxValue;
        GetNearestValidPos(ref vStart, ref uStartIndex);
        GetNearestValidPos(ref vEnd, ref uEndIndex);
        if (uStartIndex == uint.MaxValue || uEndIndex == uint.MaxValue)
        {
            return null;
        }

        //标志下高度
        vEnd = SceneManager.GetHeight(vEnd);

        List<Vector3> pathResult = null;
        //手动寻路
        if (NeedSearch(vStart, vEnd) == true)
        {
            //初始化
            for (uint index = 0; index < m_PathData.m_Triangles.Length; index++)
            {
                // uint.MaxValue marks every triangle as unreached, which IsValidTriangleIndex
                // reads as having no predecessor.
                m_PathData.m_Triangles[index].m_uPathLastTriangle = uint.MaxValue;
                m_PathData.m_Triangles[index].m_fPathDistance = 0.0f;
            }

            //递归寻路
            PathTriangle startTriangle = m_PathData.m_Triangles[uStartIndex];
            PathTriangle endTriangle = m_PathData.m_Triangles[uEndIndex];

            //初始化第一个三角形
            startTriangle.m_fPathDistance = 0.0f;
            // Pointing the start at itself keeps CalcDistanceRecursively from re-entering it and
            // stops the walk back below.
            startTriangle.m_uPathLastTriangle = uStartIndex;

            //递归
            m_ListSearchTriangle.Clear();
            m_ListSearchTriangle.Add(m_PathData.m_Triangles[uStartIndex]);
            m_uEndIndex = uEndIndex;
            m_vStart = vStart;
            m_vEnd = vEnd;

            // The count is read again on each pass because CalcDistanceRecursively appends to the
            // list while it is being walked.
            for (int index = 0; index < m_ListSearchTriangle.Count; ++index)
            {
                CalcDistanceRecursively(m_ListSearchTriangle[index]);
            }

            //读取路径
            if (IsValidTriangleIndex(endTriangle.m_uPathLastTriangle))
            {
                List<PathTriangle> listTriangle = new List<PathTriangle>();
                List<Vector3> listLeft = new List<Vector3>();
                List<Vector3> listRight = new List<Vector3>();

                //计算逆流
                PathTriangle triangle = endTriangle;
                // Follows predecessors from the end back to the start; the list holds the end
                // triangle but not the start.
                while (triangle != startTriangle)
                {
                    listTriangle.Add(triangle);
                    triangle = m_PathData.m_Triangles[triangle.m_uPathLastTriangle];
                }
                listTriangle.Reverse();

                //正方向计算左右
                triangle = startTriangle;
                foreach (PathTriangle pt in listTriangle)
                {
                    // Each consecutive pair of triangles gives one portal, the inset left and
                    // right corners of the edge they share.
                    listLeft.Add(GetTrianglePoint(triangle, pt, true));
                    listRight.Add(GetTrianglePoint(triangle, pt, false));
                    triangle = pt;
                }
                listLeft.Add(vEnd);
                listRight.Add(vEnd);

                //摊平
                pathResult = OptimizePath(listLeft, listRight, vStart);

                // OptimizePath stops before the end point, so the end is added here unless the
                // last corner is already within 0.1 of it.
                if (Vector3.Distance(pathResult[pathResult.Count - 1], vEnd) > 0.1f)
                    pathResult.Add(vEnd);

                //刷下高度
                for (int index = 0; index < pathResult.Count; ++index)
                {
                    pathResult[index] = SceneManager.GetHeight(pathResult[index]);
                }
            }
        }
        //不需要寻路, 起点到终点的直线可以通行
        else
        {
            // This straight-line result holds only the end point, while a searched path begins
            // with the start point.
            pathResult = new List<Vector3>();
            pathResult.Add(vEnd);
        }

        return pathResult;
    }
}
