using System.Collections.Generic;
using UnityEngine;

public abstract class ShapeRecognition : MonoBehaviour {

    public float range;
    public float zAxis;
    public float minPointDistance;
    public float angleThreshold;

    protected Shape shape;
    Wizard wizard;
    List<Vector2> points = new List<Vector2>();

    public Shape Shape => shape;

    protected virtual void Start()
    {
        wizard = GetComponent<Wizard>();
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
            points.Clear();

        if (Input.GetMouseButton(0))
            points.Add(Input.mousePosition);

        if (Input.GetMouseButtonUp(0))
        {
            shape = new Shape();
            if (isShape(getLines()))
            {
                parseShape();
                wizard.castSpell();
            }
        }
    }

    // Splits the stroke where its direction turns by more than angleThreshold degrees.
    List<Line_ScreenSpace> getLines()
    {
        List<Line_ScreenSpace> lines = new List<Line_ScreenSpace>();
        Line_ScreenSpace line = null;
        Vector2 start = points[0];
        Vector2 end = start;

        foreach (Vector2 point in points)
        {
            if ((point - end).magnitude < minPointDistance)
                continue;

            if (Vector3.Angle(end - start, point - end) > angleThreshold)
            {
                line = new Line_ScreenSpace(start, end, line);
                lines.Add(line);
                start = end;
            }
            end = point;
        }

        if ((end - start).magnitude > 0)
            lines.Add(new Line_ScreenSpace(start, end, line));
        return lines;
    }

    protected Vector3 rotate(Vector3 vector, float degrees)
    {
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        return new Vector3(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos, vector.z);
    }

    protected abstract bool isShape(List<Line_ScreenSpace> lines);

    protected abstract void parseShape();

    public abstract List<Vector3> getEffectPositionList();
}
