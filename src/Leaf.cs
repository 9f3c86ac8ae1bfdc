using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One room of a bunker floor, in tiles: its size, position and the halls to its neighbours.
/// The data lives in roomContainer, so the same leaf can be sent over the network.
/// </summary>
public class Leaf
{
    public RoomContainer roomContainer;
    public GameObject roomGO;
    public GameObject[] hallsGo;
    public bool completed;

    public int width { get { return roomContainer.width; } }
    public int height { get { return roomContainer.height; } }
    public Point position { get { return roomContainer.position; } }
    public List<Rectangle> halls { get { return roomContainer.halls; } }

    public Leaf(int width, int height, Point position)
    {
        roomContainer = new RoomContainer();
        roomContainer.width = width;
        roomContainer.height = height;
        roomContainer.position = position;
    }

    public Leaf(RoomContainer roomContainer)
    {
        this.roomContainer = roomContainer;
    }

    /// <summary>
    /// Joins this leaf to a leaf in the next cell of its row or column by a one tile wide hall
    /// through the middle of the narrower side. The direction is taken from the positions; other
    /// cells, the leaf itself and a leaf that already made its halls (completed) are skipped.
    /// </summary>
    public void CreateHall(Leaf other, Direction direction)
    {
        if (other == null || other.completed) return;
        int dx = other.position.x - position.x;
        int dy = other.position.y - position.y;
        if ((dx == 0) == (dy == 0)) return;

        Leaf near = dx + dy > 0 ? this : other;
        Leaf far = near == this ? other : this;
        Rectangle hall = new Rectangle();
        if (dy == 0)
        {
            int j = near.position.y + (Mathf.Min(near.height, far.height) - 1) / 2;
            hall.left = near.position.x + near.width;
            hall.top = j;
            hall.right = far.position.x - near.position.x - near.width;
            hall.bottom = 1;
            hall.direction = dx > 0 ? Direction.Right : Direction.Left;
            near.roomContainer.doors.Add(new Point(hall.left - 1, j));
            far.roomContainer.doors.Add(new Point(far.position.x, j));
        }
        else
        {
            int i = near.position.x + (Mathf.Min(near.width, far.width) - 1) / 2;
            hall.left = i;
            hall.top = near.position.y + near.height;
            hall.right = 1;
            hall.bottom = far.position.y - near.position.y - near.height;
            hall.direction = dy > 0 ? Direction.Up : Direction.Down;
            near.roomContainer.doors.Add(new Point(i, hall.top - 1));
            far.roomContainer.doors.Add(new Point(i, far.position.y));
        }
        halls.Add(hall);
    }

    /// <summary>A border tile of this leaf where a hall comes in (a door).</summary>
    public bool IsStartHall(Point point)
    {
        return roomContainer.doors.Contains(point);
    }
}

[Serializable]
public struct Point
{
    public int x;
    public int y;

    public Point(float x, float y)
    {
        this.x = (int)x;
        this.y = (int)y;
    }
}

public enum Direction { Up, Right, Down, Left }

/// <summary>A hall in tiles: left and top its first tile, right its width, bottom its height.</summary>
[Serializable]
public class Rectangle
{
    public int left;
    public int top;
    public int right;
    public int bottom;
    public Direction direction;

    public bool TrueRectangle()
    {
        return right > 0 && bottom > 0;
    }

    public Vector3 GetCenter()
    {
        return new Vector3(left + (right - 1) / 2f, 0, top + (bottom - 1) / 2f);
    }
}

/// <summary>A leaf as data: what the master client sends and a saved floor keeps.</summary>
[Serializable]
public class RoomContainer
{
    public int width;
    public int height;
    public Point position;
    public List<Rectangle> halls = new List<Rectangle>();
    public List<Point> doors = new List<Point>();
    public byte indexConfig;
    public bool completly;
}

[Serializable]
public class RoomContainerList
{
    public List<RoomContainer> roomContainers;

    public RoomContainerList(List<RoomContainer> roomContainers)
    {
        this.roomContainers = roomContainers;
    }
}
