// Stand-in for the slicing asset's Vector2D: a point in double precision (reference type, default equality).
using System;
using UnityEngine;

public class Vector2D
{
    public double x;
    public double y;

    internal Vector2D(double x, double y)
    {
        this.x = x;
        this.y = y;
    }

    public Vector2D(Vector2 point)
    {
        x = point.x;
        y = point.y;
    }

    public Vector2D(Vector3 point)
    {
        x = point.x;
        y = point.y;
    }

    public Vector2D(Vector2D point)
    {
        x = point.x;
        y = point.y;
    }

    public static Vector2D operator +(Vector2D a, Vector2D b)
    {
        return new Vector2D(a.x + b.x, a.y + b.y);
    }

    public Vector2D Copy()
    {
        return new Vector2D(x, y);
    }

    /// <summary>
    /// Moves the point by distance in the direction of angle (radians).
    /// </summary>
    public void Push(double angle, float distance)
    {
        x += Math.Cos(angle) * distance;
        y += Math.Sin(angle) * distance;
    }

    public Vector2 ToVector2()
    {
        return new Vector2((float)x, (float)y);
    }

    /// <summary>
    /// Angle (radians) of the direction from b to a.
    /// </summary>
    public static double Atan2(Vector2D a, Vector2D b)
    {
        return Math.Atan2(a.y - b.y, a.x - b.x);
    }

    public static double Atan2(Vector2 a, Vector2 b)
    {
        return Math.Atan2((double)a.y - b.y, (double)a.x - b.x);
    }

    public static double Distance(Vector2D a, Vector2D b)
    {
        double dx = a.x - b.x;
        double dy = a.y - b.y;
        return Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Unit vector pointing at the angle (radians).
    /// </summary>
    public static Vector2D RotToVec(double angle)
    {
        return new Vector2D(Math.Cos(angle), Math.Sin(angle));
    }

    public override string ToString()
    {
        return "(" + x + ", " + y + ")";
    }
}
