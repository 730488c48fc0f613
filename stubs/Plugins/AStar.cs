// Small working replacement of the A* Pathfinding Project (3.x names): AstarPath scans a grid around the box
// colliders of its obstacle layers in UpdateGraphs(bounds); Seeker finds an 8-way grid path on it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();
	}
}

public delegate void OnPathDelegate(Pathfinding.Path p);

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public int obstacleMask;
	public float nodeSize = 0.5f;
	internal bool[,] blocked;
	internal Vector3 origin;

	void Awake() { active = this; }

	/// <summary>
	/// This stub throws away any earlier grid and builds a new one covering only the given bounds.
	/// The real AstarPath.UpdateGraphs instead re-checks the nodes inside those bounds in graphs
	/// already scanned.
	/// </summary>
	public void UpdateGraphs(Bounds bounds)
	{
		int w = (int)(bounds.size.x / nodeSize), d = (int)(bounds.size.z / nodeSize);
		origin = bounds.center - new Vector3(bounds.size.x / 2, 0, bounds.size.z / 2);
		blocked = new bool[w, d];
		foreach (BoxCollider box in FindObjectsOfType<BoxCollider>())
		{
			if ((obstacleMask & (1 << box.gameObject.layer)) == 0 || !box.gameObject.activeInHierarchy) continue;
			Vector3 s = box.transform.localScale, c = box.transform.position + box.center;
			Vector3 half = new Vector3(box.size.x * s.x, 0, box.size.z * s.z) * 0.5f;
			for (int x = Cell(c.x - half.x, origin.x, w); x <= Cell(c.x + half.x, origin.x, w); x++)
				for (int z = Cell(c.z - half.z, origin.z, d); z <= Cell(c.z + half.z, origin.z, d); z++)
				{
					Vector3 p = Node(x, z);
					if (Math.Abs(p.x - c.x) <= half.x && Math.Abs(p.z - c.z) <= half.z) blocked[x, z] = true;
				}
		}
	}

	internal Vector3 Node(int x, int z) { return origin + new Vector3((x + 0.5f) * nodeSize, 0, (z + 0.5f) * nodeSize); }
	internal int Cell(float v, float o, int max) { return Math.Max(0, Math.Min(max - 1, (int)((v - o) / nodeSize))); }
}

public class Seeker : MonoBehaviour
{
	public Pathfinding.Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
	{
		Pathfinding.Path path = Find(AstarPath.active, start, end);
		// Here the callback runs before StartPath returns, whereas the real Seeker computes the
		// path later and calls back after that.
		callback(path);
		return path;
	}

	static Pathfinding.Path Find(AstarPath graph, Vector3 start, Vector3 end)
	{
		Pathfinding.Path path = new Pathfinding.Path();
		bool[,] b = graph.blocked;
		int w = b.GetLength(0), d = b.GetLength(1);
		int sx = graph.Cell(start.x, graph.origin.x, w), sz = graph.Cell(start.z, graph.origin.z, d);
		int ex = graph.Cell(end.x, graph.origin.x, w), ez = graph.Cell(end.z, graph.origin.z, d);
		if (b[ex, ez])
		{
			// The nearest walkable node to the target, as A* does.
			float best = float.MaxValue;
			for (int x = 0; x < w; x++)
				for (int z = 0; z < d; z++)
				{
					float dist = (x - ex) * (x - ex) + (z - ez) * (z - ez);
					if (!b[x, z] && dist < best) { best = dist; end = graph.Node(x, z); }
				}
			ex = graph.Cell(end.x, graph.origin.x, w); ez = graph.Cell(end.z, graph.origin.z, d);
		}
		float[,] cost = new float[w, d];
		int[,] from = new int[w, d];
		for (int x = 0; x < w; x++) for (int z = 0; z < d; z++) cost[x, z] = float.MaxValue;
		PriorityQueue<int, float> open = new PriorityQueue<int, float>();
		cost[sx, sz] = 0;
		open.Enqueue(sx * d + sz, 0);
		while (open.Count > 0)
		{
			int n = open.Dequeue(), cx = n / d, cz = n % d;
			if (cx == ex && cz == ez) break;
			for (int dx = -1; dx <= 1; dx++)
				for (int dz = -1; dz <= 1; dz++)
				{
					int nx = cx + dx, nz = cz + dz;
					if ((dx == 0 && dz == 0) || nx < 0 || nz < 0 || nx >= w || nz >= d || b[nx, nz]) continue;
					if (dx != 0 && dz != 0 && (b[cx + dx, cz] || b[cx, cz + dz])) continue;
					float c = cost[cx, cz] + (dx != 0 && dz != 0 ? 1.414f : 1);
					if (c >= cost[nx, nz]) continue;
					cost[nx, nz] = c;
					from[nx, nz] = n;
					open.Enqueue(nx * d + nz, c + (float)Math.Sqrt((nx - ex) * (nx - ex) + (nz - ez) * (nz - ez)));
				}
		}
		if (cost[ex, ez] == float.MaxValue) { path.error = true; return path; }
		List<Vector3> nodes = new List<Vector3> { end };
		for (int n = from[ex, ez]; !(ex == sx && ez == sz) && n != sx * d + sz; n = from[n / d, n % d]) nodes.Add(graph.Node(n / d, n % d));
		nodes.Add(start);
		nodes.Reverse();
		path.vectorPath = nodes;
		return path;
	}
}
