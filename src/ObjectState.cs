/*
 * Serializable snapshot of a Transform, stored in MapFile's placement lists. Position, rotation as
 * Euler degrees and local scale are copied into Position values at construction, and the getters
 * rebuild Unity types when a map is placed again.
 */
using UnityEngine;
using SettlersEngine;
using System;

[Serializable]
public class ObjectState
{
    public Position position;
    public Position rotation;
    public Position scale;
    public bool isOutOfBounds;

    public ObjectState(Transform transform)
    {
        _SetTransform(transform);
        isOutOfBounds = false;
    }

    public ObjectState(Transform transform, bool isOutOfBounds)
    {
        _SetTransform(transform);
        this.isOutOfBounds = isOutOfBounds;
    }

    void _SetTransform(Transform transform)
    {
        // World position and rotation are captured, but the local scale, so a child object's scale
        // stays relative to its parent.
        this.position = Position.Convert(transform.position);
        this.rotation = Position.Convert(transform.rotation);
        this.scale = Position.Convert(transform.localScale);
    }

    public Quaternion GetQuaternion()
    {
        return Quaternion.Euler(rotation.x, rotation.y, rotation.z);
    }

    public Vector3 GetPosition()
    {
        return position.ConvertToVector();
    }

    public Vector3 GetScale()
    {
        return scale.ConvertToVector();
    }
}
