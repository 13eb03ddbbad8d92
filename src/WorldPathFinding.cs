/*
 * Maps a grid of floor tiles to world positions and plans walking routes across it. Start splits
 * floorPointList into obstacle tiles, which seed the A* planner, and free tiles kept in idleMap as
 * random destinations; map holds every tile and goes to each Plan call. GetPoint and
 * GetPointFromIdle turn world positions into cells, and GetPath turns planned cells back into
 * world positions.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class WorldPathFinding : MonoBehaviour
{
    public Transform land;
    public GameObject ttt;
    private AStarRoutePlanner aStarRoutePlanner;
    private List<IPoint> map = null;
    private List<IPoint> idleMap = null;
    public List<Point> floorPointList = null;
    public int Width = 38;
    public int Height = 6;
    public int posX = 18;
    public float posY = 1.2f;
    public float posWidth = 1.0f;
    public float posHeight = 0.7f;
    private IPoint startPoint = new IPoint(36, 11);
    // Use this for initialization
    void Start()
    {
        aStarRoutePlanner = new AStarRoutePlanner(Height, Width);


        IPoint iPoint = new IPoint();
      
        List<IPoint> obstacles = new List<IPoint>();


        map = new List<IPoint>();
        idleMap = new List<IPoint>();

        foreach (var p in floorPointList)
        {
            // Any state other than HaveHousesFalg counts as free, so that tile can be picked as a
            // random target.
            if (p.State == PointState.HaveHousesFalg)
            {
                obstacles.Add(p.iPoint);
            }
            else 
            {
                idleMap.Add(p.iPoint);
            }
            map.Add(p.iPoint);
        }
        aStarRoutePlanner.Initialize(obstacles);
    }

   
    private void whenStart()
    {

        int indexs = 0;
        foreach (var p in floorPointList)
        {
            if (p.State == PointState.PlayerFlag)
            {
                GameObject tt = (GameObject)Object.Instantiate(ttt, new Vector3(p.X, p.Y, p.floor * -0.0001f), Quaternion.identity);
                tt.name = p.iPoint.X + "," + p.iPoint.Y + ",index:" + indexs;
            }
            indexs++;
        }
    }

    private void InitFloor() { 
        Point floorPoint = new Point();
        IPoint iPoint = new IPoint();
        // Floor values start at 200 and rise by one per tile, then jump five more at each row end.
        // Row 0 spans 200 to 237, and row 1 starts at 243.
        int flo = 200;

        int indexs = 0;
        floorPointList = new List<Point>();
        for (int y = 0; y < Height; y++)
        {
            for (int x = 0; x < Width; x++)
            {
                // Tiles are laid out one unit apart from x = -18 and 0.7 units apart downward from
                // y = -1.2. This matches the default posX, posY, posWidth and posHeight that
                // GetPoint uses.
                floorPoint.X = -18 + x;
                floorPoint.Y = -1.2f - 0.7f * y;

                GameObject tt = (GameObject)Object.Instantiate(ttt, new Vector3(floorPoint.X, floorPoint.Y, flo * -0.0001f), Quaternion.identity);
                tt.name = x + "," + y + ",index" + indexs;
                floorPoint.State = PointState.PlayerFlag;
                floorPoint.floor = flo;
                iPoint.X = x;
                iPoint.Y = y;
                floorPoint.iPoint = iPoint;
                floorPointList.Add(floorPoint);
                indexs++;
                flo++;

            }

            flo += 5;

        }
    }


    private void Click(GameObject cell)
    {

    }

    public IPoint GetPoint(Vector3 pos)           //根据世界坐标获取地砖数组坐标,控件坐标
    {
        float tempj = (pos.x + posX) / posWidth;
        float tempi = (pos.y + posY) / posHeight;
        // The cast truncates toward zero before Abs is applied. With the defaults, x = -17.5 gives
        // column 0, and y = -1.9 gives -0.7 / 0.7 = -1, so row 1.
        int column = System.Math.Abs((int)((pos.x + posX) / posWidth));
        int row = System.Math.Abs((int)((pos.y + posY) / posHeight));
        return new IPoint(column, row);
    }

    public IPoint GetPointFromIdle(Vector3 pos)
    {

        float tempj = (pos.x + posX) / posWidth;
        float tempi = (pos.y + posY) / posHeight;
        // The half-cell offsets pick the nearest cell instead of truncating. For example, y = -1.6
        // gives -0.75 / 0.7, which truncates to -1 and so row 1, where GetPoint gives row 0. Cells
        // not in idleMap yield FirstOrDefault's default.
        int column = System.Math.Abs((int)((pos.x + 0.5f + posX) / posWidth));
        int row = System.Math.Abs((int)((pos.y - 0.35f + posY) / posHeight));
        return idleMap.FirstOrDefault(c => c.X == column && c.Y == row);
    }

    public Vector3 GetPointPos(IPoint point)      //根据地砖数组坐标获取世界坐标
    {
        Point p = floorPointList.FirstOrDefault(c => c.iPoint.X == point.X && c.iPoint.Y == point.Y);
        return new Vector3(p.X, p.Y, SceneSingleInstance.GetInstance().PlayerPositionZ * p.floor);
    }

    public List<Vector3> GetPath(IPoint s, IPoint e)
    {
        // A cell of (-1, -1) at either end yields null, as does a missing planner; a failed plan
        // yields an empty list instead.
        if (s.X == -1 && s.Y == -1)
        {
            return null;
        }
        if (e.X == -1 && e.Y == -1)
        {
            return null;
        }

        if (aStarRoutePlanner == null)
        {
            return null;
        }
       
        List<IPoint> road = aStarRoutePlanner.Plan(s, e, map);
        List<Vector3> result = new List<Vector3>();
        if (road != null)
        {
            // The loop starts at 1, so the start cell is left out and only the steps to walk are
            // listed.
            for (int i = 1; i < road.Count; i++)
            {
                IPoint p = road[i];
                Point point = floorPointList.FirstOrDefault(c => c.iPoint.X == p.X && c.iPoint.Y == p.Y);
                Vector3 v = new Vector3();
                v.x = point.X;
                v.y = point.Y;
                v.z = SceneSingleInstance.GetInstance().PlayerPositionZ * point.floor;
                result.Add(v);
            }
        }
        return result;


    }

    public IPoint GetIdlePoint()
    {
        int maxNums = idleMap.Count;
        // The integer form of Range excludes the maximum, so the index lies between 0 and Count -
        // 1; an empty idleMap leaves no valid index.
        int randomIndex =  Random.Range(0 , maxNums);
        return idleMap[randomIndex];
    }

    public List<Vector3> GetRandomPath(IPoint s)
    {
        IPoint e = GetIdlePoint();
        return GetPath(s, e);
    }

    void ww()
    {
    }
}
