/*
 * Extension helpers that turn EDirection values into unit Vector2s and back, and turn a direction
 * into a rotation angle.
 */
using UnityEngine;

public static class DirectionUtils
{
    public static Vector2 GetVectorFromDir(this EDirection dir)
    {
        switch (dir)
        {
            case EDirection.Up:
                return Vector2.up;
            case EDirection.Down:
                return Vector2.down;
            case EDirection.Right:
                return Vector2.right;
            case EDirection.Left:
                return Vector2.left;
            case EDirection.None:
                return Vector2.zero;
            default:
                return Vector2.zero;
        }
    }

    public static EDirection GetDirectionFromMovementVector(this Vector2 dir)
    {
        // Horizontal wins over vertical, so (0.3, 0.9) gives Right; a vector with |x| at most 0.05
        // and y at most 0.05, zero included, falls through to Down.
        float threshold = 0.05f;
        if (dir.x > threshold)
            return EDirection.Right;
        if (dir.x < -threshold)
            return EDirection.Left;
        if (dir.y > threshold)
            return EDirection.Up;
        return EDirection.Down;
    }

    public static float GetRotationFromDirection(EDirection dir)
    {
        // Signed degrees from +x, counter-clockwise positive: Up gives 90 and Down gives -90.
        return Vector2.SignedAngle(Vector2.right, GetVectorFromDir(dir));
    }
}
