/*
 * Builds ScrollArea instances for an orthographic camera from a content edge point and a size. A
 * zero width or height gives the content rect no size on that axis, which turns scrolling on that
 * axis off.
 */
using UnityEngine;

public static class ScrollAreaFactory
{
    public static ScrollArea GetMultiDirectionalScrollArea(Camera cam, Vector3 centerTop, float width, float height)
    {
        return new ScrollArea(cam, GetMultiDirectionalRect(cam, centerTop, width, height));
    }

    public static ScrollArea GetVerticalScrollArea(Camera cam, Vector3 top, float height)
    {
        return new ScrollArea(cam, GetVerticalRect(cam, top, height));
    }

    public static ScrollArea GetHorizontalScrollArea(Camera cam, Vector3 left, float width)
    {
        return new ScrollArea(cam, GetHorizontalRect(cam, left, width));
    }

    public static Rect GetMultiDirectionalRect(Camera cam, Vector3 centerTop, float width, float height)
    {
        // Subtracting half the view width, orthographicSize * aspect, turns the given center x
        // into the rect's left edge; size 5, aspect 1.5 and center x 0 give a left edge of -7.5.
        return new Rect(centerTop.x - cam.orthographicSize * cam.aspect, centerTop.y, width, height);
    }

    public static Rect GetVerticalRect(Camera cam, Vector3 top, float height)
    {
        return new Rect(top.x - cam.orthographicSize * cam.aspect, top.y, 0f, height);
    }

    public static Rect GetHorizontalRect(Camera cam, Vector3 left, float width)
    {
        // The point is used as the left edge directly, with no half-width offset.
        return new Rect(left.x, left.y, width, 0f);
    }
}
