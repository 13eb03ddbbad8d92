using System.Collections.Generic;

/// <summary>
/// A* route finder on a grid of lineCount rows by columnCount columns: IPoint.Y is the row and
/// IPoint.X the column. A step goes to one of the four neighbours and costs 1. A cell can be walked
/// when it is in the map given to Plan and not in the list given to Initialize.
/// </summary>
public class AStarRoutePlanner
{
    private int lineCount;
    private int columnCount;
    /// <summary>
    /// 不可走的格子 [行, 列]
    /// </summary>
    private bool[,] obstacles;

    public AStarRoutePlanner(int lineCount, int columnCount)
    {
        this.lineCount = lineCount;
        this.columnCount = columnCount;
        obstacles = new bool[lineCount, columnCount];
    }

    /// <summary>
    /// 初始化不可走节点，替换之前的设置
    /// </summary>
    public void Initialize(List<IPoint> obstaclePoints)
    {
        obstacles = new bool[lineCount, columnCount];
        foreach (IPoint p in obstaclePoints)
        {
            if (OnGrid(p))
            {
                obstacles[p.Y, p.X] = true;
            }
        }
    }

    /// <summary>
    /// The shortest route from start to end, both included, so [0] is start. The start cell itself
    /// need not be walkable (the walker stands there already). Null when start or end is off the
    /// grid or no route reaches end.
    /// </summary>
    public List<IPoint> Plan(IPoint start, IPoint end, List<IPoint> map)
    {
        if (!OnGrid(start) || !OnGrid(end))
        {
            return null;
        }
        if (start.X == end.X && start.Y == end.Y)
        {
            return new List<IPoint> { start };
        }

        bool[,] walkable = new bool[lineCount, columnCount];
        foreach (IPoint p in map)
        {
            if (OnGrid(p) && !obstacles[p.Y, p.X])
            {
                walkable[p.Y, p.X] = true;
            }
        }
        if (!walkable[end.Y, end.X])
        {
            return null;
        }

        int[,] cost = new int[lineCount, columnCount];
        bool[,] closed = new bool[lineCount, columnCount];
        IPoint[,] parent = new IPoint[lineCount, columnCount];
        for (int y = 0; y < lineCount; y++)
        {
            for (int x = 0; x < columnCount; x++)
            {
                cost[y, x] = int.MaxValue;
            }
        }
        List<IPoint> open = new List<IPoint> { start };
        cost[start.Y, start.X] = 0;
        int[] stepX = { 1, -1, 0, 0 };
        int[] stepY = { 0, 0, 1, -1 };

        while (open.Count > 0)
        {
            // The open cell with the lowest cost plus Manhattan distance goes next.
            int best = 0;
            for (int i = 1; i < open.Count; i++)
            {
                if (Estimate(open[i], end, cost) < Estimate(open[best], end, cost))
                {
                    best = i;
                }
            }
            IPoint current = open[best];
            open.RemoveAt(best);
            if (current.X == end.X && current.Y == end.Y)
            {
                List<IPoint> route = new List<IPoint> { current };
                while (current.X != start.X || current.Y != start.Y)
                {
                    current = parent[current.Y, current.X];
                    route.Insert(0, current);
                }
                return route;
            }
            closed[current.Y, current.X] = true;

            for (int d = 0; d < 4; d++)
            {
                IPoint next = new IPoint(current.X + stepX[d], current.Y + stepY[d]);
                if (!OnGrid(next) || !walkable[next.Y, next.X] || closed[next.Y, next.X])
                {
                    continue;
                }
                int nextCost = cost[current.Y, current.X] + 1;
                if (nextCost < cost[next.Y, next.X])
                {
                    if (cost[next.Y, next.X] == int.MaxValue)
                    {
                        open.Add(next);
                    }
                    cost[next.Y, next.X] = nextCost;
                    parent[next.Y, next.X] = current;
                }
            }
        }
        return null;
    }

    private int Estimate(IPoint p, IPoint end, int[,] cost)
    {
        return cost[p.Y, p.X] + System.Math.Abs(end.X - p.X) + System.Math.Abs(end.Y - p.Y);
    }

    private bool OnGrid(IPoint p)
    {
        return p.X >= 0 && p.X < columnCount && p.Y >= 0 && p.Y < lineCount;
    }
}
