using System;
using System.Collections.Generic;
using SettlersEngine;

/// <summary>
/// A* over the loaded map's tile grid: moves to the eight neighbouring tiles, never cutting the
/// corner of an unwalkable one.
/// </summary>
public class PathFind
{
	private static readonly Point[] directions = {
		new Point(1, 0), new Point(-1, 0), new Point(0, 1), new Point(0, -1),
		new Point(1, 1), new Point(1, -1), new Point(-1, 1), new Point(-1, -1)
	};
	private Node[,] nodes;
	private MovementComponent unit;
	private ICollection<Tile> blocked;

	private class Node : IIndexedObject
	{
		public MyPathNode pathNode;
		public Node parent;
		public int g = int.MaxValue;
		public int f;
		public int Index { get; set; }
	}

	private class OpenList
	{
		private List<Node> heap = new List<Node>();

		public int Count { get { return heap.Count; } }

		public void Push(Node node)
		{
			node.Index = heap.Count;
			heap.Add(node);
			Decrease(node);
		}

		public void Decrease(Node node)
		{
			for (int i = node.Index; i > 0 && heap[(i - 1) / 2].f > node.f; i = (i - 1) / 2)
				_Swap(i, (i - 1) / 2);
		}

		public Node Pop()
		{
			Node top = heap[0];
			_Swap(0, heap.Count - 1);
			heap.RemoveAt(heap.Count - 1);
			top.Index = -1;
			for (int i = 0; ; )
			{
				int smallest = i, left = 2 * i + 1, right = 2 * i + 2;
				if (left < heap.Count && heap[left].f < heap[smallest].f)
					smallest = left;
				if (right < heap.Count && heap[right].f < heap[smallest].f)
					smallest = right;
				if (smallest == i)
					return top;
				_Swap(i, smallest);
				i = smallest;
			}
		}

		private void _Swap(int a, int b)
		{
			Node node = heap[a];
			heap[a] = heap[b];
			heap[b] = node;
			heap[a].Index = a;
			heap[b].Index = b;
		}
	}

	/// <summary>
	/// Both ends are included; null when no path exists. Tiles in blocked count as unwalkable.
	/// </summary>
	public LinkedList<MyPathNode> GetPath(Tile from, Tile to, MovementComponent unit, ICollection<Tile> blocked = null)
	{
		MapFile mapFile = Constant.GetMap().GetLoadedMapFile();
		nodes = new Node[mapFile.mapSizeX + 1, mapFile.mapSizeZ + 1];
		this.unit = unit;
		this.blocked = blocked;
		Node start = from == null || to == null ? null : _GetNode(from.GetLocalPositionX(), from.GetLocalPositionZ());
		if (start == null)
			return null;

		OpenList open = new OpenList();
		start.g = 0;
		open.Push(start);
		while (open.Count > 0)
		{
			Node current = open.Pop();
			if (current.pathNode.tile == to)
				return _BuildPath(current);

			int x = current.pathNode.tile.GetLocalPositionX();
			int z = current.pathNode.tile.GetLocalPositionZ();
			foreach (Point d in directions)
			{
				Node next = _GetNode(x + d.X, z + d.Y);
				bool diagonal = d.X != 0 && d.Y != 0;
				if (!_IsOpen(next) || (diagonal && (!_IsOpen(_GetNode(x + d.X, z)) || !_IsOpen(_GetNode(x, z + d.Y)))))
					continue;

				int g = current.g + (diagonal ? 14 : 10);
				if (g >= next.g)
					continue;
				next.g = g;
				next.f = g + _Heuristic(next.pathNode.tile, to);
				next.parent = current;
				if (next.Index < 0)
					open.Push(next);
				else
					open.Decrease(next);
			}
		}
		return null;
	}

	private Node _GetNode(int x, int z)
	{
		if (x < 0 || z < 0 || x >= nodes.GetLength(0) || z >= nodes.GetLength(1))
			return null;
		if (nodes[x, z] == null)
		{
			Tile tile = Constant.GetMap().GetTileAtLocalPosition(x, z);
			if (tile != null)
				nodes[x, z] = new Node { pathNode = new MyPathNode(tile), Index = -1 };
		}
		return nodes[x, z];
	}

	private bool _IsOpen(Node node)
	{
		return node != null && node.pathNode.IsWalkable(unit) && (blocked == null || !blocked.Contains(node.pathNode.tile));
	}

	private int _Heuristic(Tile a, Tile b)
	{
		int dx = Math.Abs(a.GetLocalPositionX() - b.GetLocalPositionX());
		int dz = Math.Abs(a.GetLocalPositionZ() - b.GetLocalPositionZ());
		return 10 * Math.Max(dx, dz) + 4 * Math.Min(dx, dz);
	}

	private LinkedList<MyPathNode> _BuildPath(Node node)
	{
		LinkedList<MyPathNode> path = new LinkedList<MyPathNode>();
		for (; node != null; node = node.parent)
			path.AddFirst(node.pathNode);
		return path;
	}
}
