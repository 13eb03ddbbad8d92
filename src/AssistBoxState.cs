/*
 * Tints a placement helper box red, yellow or blue according to whether its position matches a
 * usable grid point of the current build's wall. Start hooks TestStatus onto the parent PlayerOP's
 * testStatusDelegate, so the check runs whenever PlayerOP invokes that delegate. ComparePoint
 * scans the wall's point list with a tolerant float comparison and returns 0, 1 or 2. TestStatus
 * maps that result to a colour, and the public state field ends as 1 exactly when the box is red
 * and 0 otherwise.
 */
using UnityEngine;


using System.Collections.Generic;

using System;

public class AssistBoxState : MonoBehaviour
{

    public int state;

    private GenerateRoom my_GenerateRoom;
    private PlayerOP playerOP;
    private SpriteRenderer my_SpriteRenderer;

    private Point _point = new Point();

    private float f_D = 6;

    /// <summary>
    /// The three colours are built per instance when the component is constructed, so
    /// SceneSingleInstance.GetInstance() must already work at that moment, not only in Start.
    /// </summary>
    private Color redBoxColor = SceneSingleInstance.GetInstance().GetColor(255, 0, 0, 127);

    private Color yellowBoxColor = SceneSingleInstance.GetInstance().GetColor(243, 255, 0, 127);

    private Color blueBoxColor = SceneSingleInstance.GetInstance().GetColor(3, 231, 255, 127);

    void Start()
    {
        this.my_GenerateRoom = GameSingleInstance.GetInstance().generateRoom;
        this.my_SpriteRenderer = this.GetComponent<SpriteRenderer>();
        this.playerOP = this.GetComponentInParent<PlayerOP>();
        // Subscribing here means TestStatus never runs before Start, so my_SpriteRenderer and
        // playerOP are set whenever it is called.
        this.playerOP.testStatusDelegate += TestStatus;
    }

    public void TestStatus()
    {
        // The box's position is the parent's local x plus the grandparent's world x, and the same
        // for y; z is ignored.
        var _x = this.transform.parent.transform.localPosition.x + this.transform.parent.transform.parent.transform.position.x;

        var _y = this.transform.parent.transform.localPosition.y +
            this.transform.parent.transform.parent.transform.position.y;

        _point.X = _x;
        _point.Y = _y;

        var _t = ComparePoint(_point, GameSingleInstance.GetInstance().GetPointList(this.playerOP.build.Wall));

        // A result of 0 means no matching usable point was found, or no point matched at all,
        // which is why state is forced to 1 here as well.
        if (_t == 0)
        {
            this.my_SpriteRenderer.color = redBoxColor;
            this.state = 1;
        }
        else if (_t == 1)
        {
            this.my_SpriteRenderer.color = yellowBoxColor;
        }
        else
        {
            this.my_SpriteRenderer.color = blueBoxColor;
        }

    }

    private int ComparePoint(Point p, List<Point> point)
    {

        // Stays 0 unless a matching point hits one of the two PlayerFlag branches. The loop stops
        // at the first such hit; a match that fails both branches sets state to 1 and keeps
        // scanning.
        var t = 0;

        foreach (var item in point)
        {

            if (IsEqual(p.X, item.X, 0.0001f, 0.0001f) && IsEqual(p.Y, item.Y, 0.0001f, 0.0001f))
            {
                // && binds tighter than ||, so when IsObstacles is 0 any matching point takes this
                // branch and gives 1. Otherwise only an active, uncovered PlayerFlag point gives
                // 1.
                if (item.State == PointState.PlayerFlag && !item.Cover && item.active || this.playerOP.build.IsObstacles == 0)
                {
                    t = 1;

                    this.state = 0;
                    break;
                }
                else if (item.State == PointState.PlayerFlag && item.Cover && item.active || this.playerOP.build.IsObstacles == 0)
                {
                    t = 2;

                    this.state = 0;
                    break;
                }
                else
                {
                    this.state = 1;
                }
            }
        }

        return t;
    }

    /// <summary>
    /// Tests exact equality first, then an absolute gap below absError, then the gap divided by the
    /// smaller magnitude against relError. Example: a = 1000.05, b = 1000 gives a gap of 0.05,
    /// which fails the absolute test, but 0.05 / 1000 = 0.00005 &lt; 0.0001, so the result is true.
    /// If the smaller value is 0 and the gap exceeds absError, the float division yields infinity
    /// and the result is false.
    /// </summary>
    private bool IsEqual(float a, float b, float absError, float relError)
    {
        if (a == b)
        {
            return true;
        }
        if (Math.Abs(a - b) < absError)
        {
            return true;
        }

        if (Math.Abs(a) > Math.Abs(b))
        {
            return Math.Abs(a - b) / Math.Abs(b) < relError ? true : false;
        }

        return Math.Abs(a - b) / Math.Abs(a) < relError ? true : false;

    }

    /// <summary>
    /// Marks the first point at _point as HaveHousesFalg, but only if it is a PlayerFlag point and
    /// IsObstacles is 1. The entry is read, changed and written back by index, so the list is
    /// updated whether Point is a value type or a reference type.
    /// </summary>
    private void Assignment_one()
    {
        for (int i = 0; i < this.my_GenerateRoom.PointList.Count; i++)
        {
            if (IsEqual(this._point.X, this.my_GenerateRoom.PointList[i].X, 0.0001f, 0.0001f))
            {
                if (IsEqual(this._point.Y, this.my_GenerateRoom.PointList[i].Y, 0.0001f, 0.0001f))
                {
                    if (this.my_GenerateRoom.PointList[i].State == PointState.PlayerFlag && this.playerOP.build.IsObstacles == 1)
                    {
                        Point p = this.my_GenerateRoom.PointList[i];
                        p.State = PointState.HaveHousesFalg;
                        this.my_GenerateRoom.PointList[i] = p;
                        break;
                    }
                }
            }
        }
    }
}
