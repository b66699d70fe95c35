/*
 * Plain float triple that MapFile and ObjectState serialize in place of Unity's vector and
 * rotation types.
 */
using UnityEngine;
using System;

[Serializable]
public class Position
{
    public float x;
    public float y;
    public float z;

    public Position(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Position(Vector3 vector)
    {
        this.x = vector.x;
        this.y = vector.y;
        this.z = vector.z;
    }

    public Vector3 ConvertToVector()
    {
        return new Vector3(x, y, z);
    }

    public static Position Convert(Vector3 pos)
    {
        return new Position(pos.x, pos.y, pos.z);
    }

    /// <summary>
    /// Stores eulerAngles, which are degrees in the range 0 to 360, so a rotation of -30 about Y
    /// comes back as 330.
    /// </summary>
    public static Position Convert(Quaternion rot)
    {
        return new Position(rot.eulerAngles.x, rot.eulerAngles.y, rot.eulerAngles.z);
    }
}
