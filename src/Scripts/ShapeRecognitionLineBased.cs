using System.Collections.Generic;
using UnityEngine;

public abstract class ShapeRecognitionLineBased : ShapeRecognition {

    public float effectSpacing;

    protected Vector3[] vertices;

    public Vector3[] getVertices()
    {
        return (Vector3[])vertices.Clone();
    }

    // Points along the path through the vertices, effectSpacing apart.
    public override List<Vector3> getEffectPositionList()
    {
        List<Vector3> positions = new List<Vector3>();
        float offset = 0;
        for (int i = 1; i < vertices.Length; i++)
        {
            Vector3 direction = vertices[i] - vertices[i - 1];
            for (; offset <= direction.magnitude; offset += effectSpacing)
                positions.Add(vertices[i - 1] + direction.normalized * offset);
            offset -= direction.magnitude;
        }
        return positions;
    }
}
