using UnityEngine;

public class Line_ScreenSpace {

    public Vector2 start;
    public Vector2 end;
    public float length;
    // Degrees counter-clockwise in (-180, 180]: against the x axis for the first line, else against the line before.
    public float relativeRotation;

    public Line_ScreenSpace(Vector2 start, Vector2 end, Line_ScreenSpace previous)
    {
        this.start = start;
        this.end = end;
        length = (end - start).magnitude;

        relativeRotation = angle() - (previous == null ? 0 : previous.angle());
        if (relativeRotation > 180)
            relativeRotation -= 360;
        else if (relativeRotation <= -180)
            relativeRotation += 360;
    }

    float angle()
    {
        return Mathf.Atan2(end.y - start.y, end.x - start.x) * Mathf.Rad2Deg;
    }
}
