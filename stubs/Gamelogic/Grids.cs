// Stand-in for Gamelogic Grids (Gamelogic, Gamelogic.Grids): rectangular grids, points, a map from
// points to positions and the two search algorithms the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Gamelogic
{
	public class GLMonoBehaviour : MonoBehaviour { }

	public static class SetExtensions
	{
		public static void AddRange<T>(this HashSet<T> set, IEnumerable<T> items)
		{
			foreach (T item in items) set.Add(item);
		}
	}
}

namespace Gamelogic.Grids
{
	public struct RectPoint : IEquatable<RectPoint>
	{
		public int X { get; }
		public int Y { get; }
		public RectPoint(int x, int y) { X = x; Y = y; }
		public RectPoint BasePoint { get { return this; } }

		public static RectPoint operator +(RectPoint a, RectPoint b) { return new RectPoint(a.X + b.X, a.Y + b.Y); }
		public static RectPoint operator -(RectPoint a, RectPoint b) { return new RectPoint(a.X - b.X, a.Y - b.Y); }
		public static bool operator ==(RectPoint a, RectPoint b) { return a.X == b.X && a.Y == b.Y; }
		public static bool operator !=(RectPoint a, RectPoint b) { return !(a == b); }
		public bool Equals(RectPoint other) { return this == other; }
		public override bool Equals(object obj) { return obj is RectPoint p && this == p; }
		public override int GetHashCode() { return X * 397 ^ Y; }
		public override string ToString() { return "(" + X + ", " + Y + ")"; }

		internal IEnumerable<RectPoint> Neighbors()
		{
			yield return new RectPoint(X + 1, Y);
			yield return new RectPoint(X - 1, Y);
			yield return new RectPoint(X, Y + 1);
			yield return new RectPoint(X, Y - 1);
		}
	}

	public class RectGrid<T> : IEnumerable<RectPoint>
	{
		readonly int width, height;
		readonly T[,] cells;

		RectGrid(int width, int height)
		{
			this.width = width;
			this.height = height;
			cells = new T[width, height];
		}

		public static RectGrid<T> Rectangle(int width, int height) { return new RectGrid<T>(width, height); }

		public bool Contains(RectPoint p) { return p.X >= 0 && p.Y >= 0 && p.X < width && p.Y < height; }

		public T this[RectPoint p]
		{
			get { return cells[p.X, p.Y]; }
			set { cells[p.X, p.Y] = value; }
		}

		public IEnumerator<RectPoint> GetEnumerator()
		{
			for (int x = 0; x < width; x++)
				for (int y = 0; y < height; y++) yield return new RectPoint(x, y);
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public interface IMap<TPoint>
	{
		Vector3 this[TPoint point] { get; }
		TPoint this[Vector3 position] { get; }
		IMap<TPoint> Rotate(float degrees);
		IMap<TPoint> Rotate180();
	}

	/// <summary>Point (x, y) at (x * width, y * height), turned counter-clockwise by a multiple of 90 degrees.</summary>
	public class RectMap : IMap<RectPoint>
	{
		readonly Vector2 cellDimensions;
		readonly int quarterTurns;

		public RectMap(Vector2 cellDimensions) : this(cellDimensions, 0) { }

		RectMap(Vector2 cellDimensions, int quarterTurns)
		{
			this.cellDimensions = cellDimensions;
			this.quarterTurns = (quarterTurns % 4 + 4) % 4;
		}

		public IMap<RectPoint> Rotate(float degrees) { return new RectMap(cellDimensions, quarterTurns + (int)Math.Round(degrees / 90)); }

		public IMap<RectPoint> Rotate180() { return Rotate(180); }

		static Vector3 Turn(Vector3 v, int quarters)
		{
			for (int i = 0; i < (quarters % 4 + 4) % 4; i++) v = new Vector3(-v.y, v.x, v.z);
			return v;
		}

		public Vector3 this[RectPoint point]
		{
			get { return Turn(new Vector3(point.X * cellDimensions.x, point.Y * cellDimensions.y, 0), quarterTurns); }
		}

		/// <summary>The nearest point, inside the grid or not.</summary>
		public RectPoint this[Vector3 position]
		{
			get
			{
				Vector3 v = Turn(position, -quarterTurns);
				return new RectPoint((int)Math.Floor(v.x / cellDimensions.x + 0.5f), (int)Math.Floor(v.y / cellDimensions.y + 0.5f));
			}
		}
	}

	public static class Algorithms
	{
		/// <summary>Points reachable from start through side neighbours within moveRange of total cost.</summary>
		public static IEnumerable<RectPoint> GetPointsInRange<T>(RectGrid<T> grid, RectPoint start, Func<RectPoint, bool> isAccessible, Func<RectPoint, RectPoint, float> getCellMoveCost, float moveRange)
		{
			var cost = new Dictionary<RectPoint, float> { [start] = 0 };
			var open = new Queue<RectPoint>();
			open.Enqueue(start);
			while (open.Count > 0)
			{
				RectPoint p = open.Dequeue();
				foreach (RectPoint q in p.Neighbors().Where(q => grid.Contains(q) && isAccessible(q)))
				{
					float c = cost[p] + getCellMoveCost(p, q);
					if (c <= moveRange && (!cost.ContainsKey(q) || c < cost[q]))
					{
						cost[q] = c;
						open.Enqueue(q);
					}
				}
			}
			return cost.Keys.ToList();
		}

		/// <summary>The start point and every point joined to it through side neighbours that isConnected accepts.</summary>
		public static HashSet<RectPoint> GetConnectedSet<T>(RectGrid<T> grid, RectPoint start, Func<RectPoint, RectPoint, bool> isConnected)
		{
			var set = new HashSet<RectPoint> { start };
			var open = new Stack<RectPoint>();
			open.Push(start);
			while (open.Count > 0)
			{
				RectPoint p = open.Pop();
				foreach (RectPoint q in p.Neighbors().Where(q => grid.Contains(q) && !set.Contains(q) && isConnected(p, q)))
				{
					set.Add(q);
					open.Push(q);
				}
			}
			return set;
		}
	}

	public static class GridBuilderUtils
	{
		/// <summary>A screen point in the local space of root (its position and scale), through the main camera.</summary>
		public static Vector3 ScreenToWorld(GameObject root, Vector3 screenPoint)
		{
			Vector3 world = Camera.main.ScreenToWorldPoint(screenPoint);
			Transform t = root.transform;
			Vector3 local = Vector3.Divide(world - t.position, t.lossyScale);
			return new Vector3(local.x, local.y, 0);
		}
	}
}
