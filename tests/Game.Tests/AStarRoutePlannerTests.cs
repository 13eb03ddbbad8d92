/*
 * Checks AStarRoutePlanner on small grids. A planner is built with a row count and a column count,
 * and Initialize gives it the blocked cells. Plan then takes a start, a goal and the list of
 * walkable cells that Map builds. It is expected to return every cell from start to goal, one
 * orthogonal step apart, or null when the goal cannot be reached, is cut off by the map or lies
 * outside the bounds. Initialize is called again within a test and is expected to replace the
 * earlier blocked cells, not add to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class AStarRoutePlannerTests
{
    // Every cell of a grid of lines rows (IPoint.Y) by columns columns (IPoint.X).
    private static List<IPoint> Map(int lines, int columns)
    {
        var map = new List<IPoint>();
        for (int y = 0; y < lines; y++)
            for (int x = 0; x < columns; x++)
                map.Add(new IPoint(x, y));
        return map;
    }

    [Fact]
    public void Plan_GoesTheShortestWayAroundBlockedCells()
    {
        var planner = new AStarRoutePlanner(3, 5);
        var wall = new List<IPoint> { new IPoint(2, 0), new IPoint(2, 1) };
        planner.Initialize(wall);

        List<IPoint> route = planner.Plan(new IPoint(0, 0), new IPoint(4, 0), Map(3, 5));

        // Down to row 2 to pass the wall and back up: 4 + 2 * 2 steps.
        Assert.Equal(9, route.Count);
        // The list holds cells, start and goal included, so the 8 steps give 9 entries.
        Assert.Equal(new IPoint(0, 0), route[0]);
        Assert.Equal(new IPoint(4, 0), route[route.Count - 1]);
        // Each neighbouring pair must differ by exactly one in one coordinate, which rules out
        // diagonal moves and repeated cells.
        for (int i = 1; i < route.Count; i++)
            Assert.Equal(1, Math.Abs(route[i].X - route[i - 1].X) + Math.Abs(route[i].Y - route[i - 1].Y));
        // Intersect compares the cells through IPoint's own equality, so this checks that no
        // blocked cell is on the route.
        Assert.Empty(route.Intersect(wall));
    }

    [Fact]
    public void Plan_AnswersNullWithoutRouteAndForPointsOffTheGrid()
    {
        var planner = new AStarRoutePlanner(3, 5);
        // All three rows of column 2 are blocked, so no detour exists.
        planner.Initialize(new List<IPoint> { new IPoint(2, 0), new IPoint(2, 1), new IPoint(2, 2) });
        Assert.Null(planner.Plan(new IPoint(0, 0), new IPoint(4, 0), Map(3, 5)));

        // A cell missing from the map cannot be walked either.
        planner.Initialize(new List<IPoint>());
        // Dropping column 3 from the walkable list cuts the grid in two even though nothing is
        // blocked.
        var map = Map(3, 5).Where(p => p.X != 3).ToList();
        Assert.Null(planner.Plan(new IPoint(0, 0), new IPoint(4, 2), map));

        // lineCount bounds Y, columnCount bounds X.
        Assert.Null(planner.Plan(new IPoint(0, 0), new IPoint(0, 3), Map(3, 5)));
        // X = 5 is one past the last of the 5 columns.
        Assert.Null(planner.Plan(new IPoint(5, 0), new IPoint(0, 0), Map(3, 5)));
        // The same planner with the full map reaches the far corner, so the nulls above come from
        // bounds and the map, not from the earlier wall.
        Assert.NotNull(planner.Plan(new IPoint(0, 0), new IPoint(4, 2), Map(3, 5)));
    }

    [Fact]
    public void Plan_FromACellToItselfIsThatCell()
    {
        var planner = new AStarRoutePlanner(3, 5);
        planner.Initialize(new List<IPoint>());

        // When start and goal are the same cell, the expected route is a one-element list, not an
        // empty list or null.
        Assert.Equal(new List<IPoint> { new IPoint(1, 1) }, planner.Plan(new IPoint(1, 1), new IPoint(1, 1), Map(3, 5)));
    }
}
