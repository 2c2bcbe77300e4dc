using UnityEngine;

public class Shape {

    public Vector3 center;
    public float rotation;
    public int orientation;
    public float range;
}
