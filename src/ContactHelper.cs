/*
 * Works out which faces of an axis-aligned box a 2D contact point touches, by comparing the
 * point's clamped position to the box edges.
 */
using BrataRen.ALDATIA;
using UnityEngine;

public static class ContactHelper
{
    public static ContactDirection GetContactDirection(Bounds bounds, Vector2 contactPoint)
    {
        ContactDirection dir = ContactDirection.None;
        // The point is clamped into the box. A point outside lands on the nearest face, e.g. box
        // from (-1,-1) to (1,1) and contact (3,0.5) gives (1,0.5), which matches only max.x
        // (Right).
        Vector2 closestPoint = bounds.ClosestPoint(contactPoint);

        // Exact float equality is used. A point strictly inside the box matches no edge and
        // returns None, while a corner such as (3,3) matches both the Right and Top checks.
        if (closestPoint.x == bounds.min.x)
        {
            FlagsHelper.Set(ref dir, ContactDirection.Left);
        }

        if (closestPoint.x == bounds.max.x)
        {
            FlagsHelper.Set(ref dir, ContactDirection.Right);
        }

        if (closestPoint.y == bounds.min.y)
        {
            FlagsHelper.Set(ref dir, ContactDirection.Down);
        }

        if (closestPoint.y == bounds.max.y)
        {
            FlagsHelper.Set(ref dir, ContactDirection.Top);
        }

        return dir;
    }
}
