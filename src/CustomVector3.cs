/*
 * Plain three-float class convertible to and from Vector3 and Color, used for stored fields such
 * as WallObjectData's position, scale, rotation and colour.
 */
using UnityEngine;

public class CustomVector3
{
    public float x;
    public float y;
    public float z;

    /// <summary>
    /// One and Zero are single shared instances; the operators below always return new objects and
    /// leave them untouched.
    /// </summary>
    public static CustomVector3 One = new CustomVector3(1, 1, 1);
	public static CustomVector3 Zero = new CustomVector3(0, 0, 0);

    /// <summary>
    /// The parameterless constructor gives (1,1,1), not zero.
    /// </summary>
    public CustomVector3()
    {
        this.x = 1;
        this.y = 1;
        this.z = 1;
    }

    public CustomVector3(Vector3 v)
    {
        this.x = v.x;
        this.y = v.y;
        this.z = v.z;
    }

    /// <summary>
    /// Alpha is dropped; ToColor rebuilds the colour with alpha 1.
    /// </summary>
    public CustomVector3(Color c)
    {
        this.x = c.r;
        this.y = c.g;
        this.z = c.b;
    }

    public CustomVector3 (float a, float b, float c)
    {
        this.x = a;
        this.y = b;
        this.z = c;
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public Color ToColor()
    {
        return new Color(x, y, z);
    }

    public static CustomVector3 operator +(CustomVector3 a, CustomVector3 b)
    {
        return new CustomVector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public static CustomVector3 operator -(CustomVector3 a, CustomVector3 b)
    {
        return new CustomVector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }
}
