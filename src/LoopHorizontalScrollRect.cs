using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A LoopScrollRect along x: cells go right from the origin, a drag to the left moves Left.
/// </summary>
public class LoopHorizontalScrollRect : LoopScrollRect
{
    protected override float GetAxis(Vector2 vector)
    {
        return vector.x;
    }

    protected override Vector3 GetPosition(float p)
    {
        return new Vector3(p, 0, 0);
    }

    protected override MoveDirection GetDirection(float moved)
    {
        if (moved < 0)
        {
            return MoveDirection.Left;
        }
        return moved > 0 ? MoveDirection.Right : MoveDirection.None;
    }
}
