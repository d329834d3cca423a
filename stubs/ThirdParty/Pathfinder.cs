// Stand-in for the Jump Point Search pathfinding asset: a small grid search (A* over cells of
// CellSize) around the solid, static colliders of the scene (non-trigger colliders with no
// Rigidbody). The start and goal cells always count as free.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Pathfinder
{
    public static float CellSize = 0.5f;
    const int MaxCells = 20000;

    static List<Collider> Solids() => Physics.Colliders().Where(c => !c.isTrigger && c.attachedRigidbody == null).ToList();

    static bool Solid(List<Collider> solids, Vector3 p) => solids.Any(c => Physics.Contains(c, p, CellSize * 0.45f));

    public static bool IsPointSolid(Vector3 point) => Solid(Solids(), point);

    public static bool FindPath(Vector3 from, Vector3 to, List<Vector3> path)
    {
        path.Clear();
        var solids = Solids();
        (int, int) Cell(Vector3 p) => ((int)Math.Round(p.x / CellSize), (int)Math.Round(p.y / CellSize));
        Vector3 Point((int x, int y) c) => new Vector3(c.x * CellSize, c.y * CellSize, from.z);
        var start = Cell(from);
        var goal = Cell(to);
        var came = new Dictionary<(int, int), (int, int)>();
        var cost = new Dictionary<(int, int), float> { [start] = 0 };
        var open = new PriorityQueue<(int, int), float>();
        open.Enqueue(start, 0);
        float H((int x, int y) c) => (float)Math.Sqrt((c.x - goal.Item1) * (c.x - goal.Item1) + (c.y - goal.Item2) * (c.y - goal.Item2));
        while (open.Count > 0 && cost.Count < MaxCells)
        {
            var cur = open.Dequeue();
            if (cur == goal)
            {
                var cells = new List<(int, int)> { cur };
                while (came.TryGetValue(cur, out var prev)) { cur = prev; cells.Add(cur); }
                cells.Reverse();
                path.Add(from);
                path.AddRange(cells.Skip(1).Take(cells.Count - 2).Select(Point));
                path.Add(to);
                return true;
            }
            for (int dx = -1; dx <= 1; dx++)
                for (int dy = -1; dy <= 1; dy++)
                {
                    if (dx == 0 && dy == 0) continue;
                    var next = (cur.Item1 + dx, cur.Item2 + dy);
                    if (next != goal && Solid(solids, Point(next))) continue;
                    if (dx != 0 && dy != 0 && (Solid(solids, Point((cur.Item1 + dx, cur.Item2))) || Solid(solids, Point((cur.Item1, cur.Item2 + dy))))) continue;
                    float c = cost[cur] + (dx != 0 && dy != 0 ? 1.4142f : 1f);
                    if (cost.TryGetValue(next, out float old) && old <= c) continue;
                    cost[next] = c;
                    came[next] = cur;
                    open.Enqueue(next, c + H(next));
                }
        }
        return false;
    }
}
