// Stands in for the path-finding asset (Pathfinding: Seeker, Path, AstarPath): A* over an open grid
// of one-unit cells on the ground plane, the graph a scan gives when the asset knows of no walls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
	public delegate void OnPathDelegate(Path p);

	public class Path
	{
		public bool error;
		public List<Vector3> vectorPath = new List<Vector3>();
	}
}

public class AstarPath : MonoBehaviour
{
	public static AstarPath active;
	public int scans;

	public virtual void Awake() { active = this; }

	/// <summary>
	/// Scan only counts the calls here, while the asset rebuilds its graphs.
	/// </summary>
	public virtual void Scan() { scans++; }
}

public class Seeker : MonoBehaviour
{
	/// <summary>
	/// The path is found and the callback is run before StartPath returns, unlike the asset, which
	/// finds the path over later frames and calls back then.
	/// </summary>
	public virtual Pathfinding.Path StartPath(Vector3 start, Vector3 end, Pathfinding.OnPathDelegate callback)
	{
		Pathfinding.Path p = find(start, end);
		if (callback != null) callback(p);
		return p;
	}

	static Pathfinding.Path find(Vector3 start, Vector3 end)
	{
		int sx = Mathf.FloorToInt(start.x), sz = Mathf.FloorToInt(start.z), ex = Mathf.FloorToInt(end.x), ez = Mathf.FloorToInt(end.z);
		Func<int, int, long> key = (x, z) => ((long)x << 32) | (uint)z;
		Dictionary<long, long> came = new Dictionary<long, long>();
		Dictionary<long, float> cost = new Dictionary<long, float> { [key(sx, sz)] = 0 };
		PriorityQueue<(int, int), float> open = new PriorityQueue<(int, int), float>();
		open.Enqueue((sx, sz), 0);
		Pathfinding.Path path = new Pathfinding.Path();
		int budget = 200000;
		while (open.Count > 0 && budget-- > 0)
		{
			(int x, int z) = open.Dequeue();
			if (x == ex && z == ez)
			{
				for (long k = key(x, z); ; k = came[k])
				{
					path.vectorPath.Insert(0, new Vector3((int)(k >> 32) + 0.5f, start.y, (int)k + 0.5f));
					if (!came.ContainsKey(k)) break;
				}
				path.vectorPath[path.vectorPath.Count - 1] = end;
				return path;
			}
			for (int dx = -1; dx <= 1; dx++)
				for (int dz = -1; dz <= 1; dz++)
				{
					long n = key(x + dx, z + dz);
					if (dx == 0 && dz == 0) continue;
					float c = cost[key(x, z)] + (dx != 0 && dz != 0 ? 1.414f : 1f);
					if (cost.TryGetValue(n, out float old) && old <= c) continue;
					cost[n] = c;
					came[n] = key(x, z);
					open.Enqueue((x + dx, z + dz), c + Mathf.Abs(ex - x - dx) + Mathf.Abs(ez - z - dz));
				}
		}
		path.error = true;
		return path;
	}
}
