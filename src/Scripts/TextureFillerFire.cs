using System.Collections.Generic;
using UnityEngine;

public class TextureFillerFire : MonoBehaviour {

    public int pixelsPerUnit;

    Texture2D texture;
    List<(Vector3 from, Vector3 to, float start, float lifeSpan)> lines = new List<(Vector3, Vector3, float, float)>();

    // The texture covers the object's rectangle: centred on its position, as large as its scale.
    void Start()
    {
        texture = new Texture2D((int)(transform.localScale.x * pixelsPerUnit), (int)(transform.localScale.y * pixelsPerUnit));
        GetComponent<MeshRenderer>().material.mainTexture = texture;
    }

    public void addLine(Vector3 from, Vector3 to, float lifeSpan)
    {
        lines.Add((from, to, Time.time, lifeSpan));
    }

    // Each line fades out over its life span and is then gone.
    void Update()
    {
        foreach (var line in lines)
        {
            float alpha = Mathf.Clamp(1f - (Time.time - line.start) / line.lifeSpan, 0, 1);
            drawLine(toPixel(line.from), toPixel(line.to), new Color(0, 0, 0, alpha));
        }
        lines.RemoveAll(line => Time.time - line.start >= line.lifeSpan);
        texture.Apply();
    }

    void drawLine(Vector3 from, Vector3 to, Color color)
    {
        int steps = (int)((to - from).magnitude * 2) + 1;
        for (int i = 0; i <= steps; i++)
        {
            Vector3 pixel = from + (to - from) * ((float)i / steps);
            texture.SetPixel((int)pixel.x, (int)pixel.y, color);
        }
    }

    Vector3 toPixel(Vector3 point)
    {
        return (point - transform.position + transform.localScale / 2) * pixelsPerUnit;
    }
}
