// Stand-in for the Unity engine: objects, components, the transform hierarchy, coroutines and 2D colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // A clone with its children and components; public fields are copied into fresh components.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = copy(original, null);
        clone.name += "(Clone)";
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        Engine.refresh();
        return clone;
    }

    static GameObject copy(GameObject original, Transform parent)
    {
        GameObject clone = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
        clone.transform.parent = parent;
        clone.transform.localPosition = original.transform.localPosition;
        clone.transform.localScale = original.transform.localScale;
        clone.transform.rotation = original.transform.rotation;
        foreach (Component c in original.components.Where(c => c != original.transform))
        {
            Component fresh = clone.AddComponent(c.GetType());
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                f.SetValue(fresh, f.GetValue(c));
        }
        foreach (Transform child in original.transform.children)
            copy(child.gameObject, clone.transform);
        return clone;
    }

    // The object and its children leave the scene at the end of the frame.
    public static void Destroy(GameObject obj, float t = 0)
    {
        if (t > 0)
            Engine.after(t, () => Destroy(obj));
        else
        {
            obj.destroyed = true;
            obj.transform.children.ForEach(child => Destroy(child.gameObject));
        }
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new();
    internal bool destroyed;

    public GameObject(string name, params Type[] components)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        foreach (Type type in components)
            AddComponent(type);
        Engine.objects.Add(this);
    }

    public bool activeSelf { get; internal set; } = true;

    internal bool live => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.live);

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.live && o.tag == tag).ToArray();

    public Component AddComponent(Type type)
    {
        Component component = (Component)Activator.CreateInstance(type);
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public void SetActive(bool value)
    {
        activeSelf = value;
        if (value)
            Engine.refresh();
    }

    public void SendMessage(string methodName, object value = null)
    {
        foreach (Component c in components.ToList())
            Engine.call(c, methodName, value);
    }
}

public class Component : Object
{
    internal bool awoken, enabled, started;

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    // Runs to its first yield now; a WaitForSeconds resumes it that much game time later, anything else next frame.
    public void StartCoroutine(IEnumerator routine)
    {
        if (gameObject.live && routine.MoveNext())
            Engine.after((routine.Current as WaitForSeconds)?.seconds ?? 0, () => StartCoroutine(routine));
    }
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

// A child's position is its parent's plus its localPosition; parent rotation and scale are not composed.
public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation;
    internal List<Transform> children = new();
    Transform parentTransform;

    public Vector3 position
    {
        get { return parent == null ? localPosition : parent.position + localPosition; }
        set { localPosition = parent == null ? value : value - parent.position; }
    }

    // Setting the parent keeps the world position.
    public Transform parent
    {
        get { return parentTransform; }
        set
        {
            Vector3 keep = position;
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            position = keep;
        }
    }

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public void Rotate(Vector3 eulers) => rotation.eulerAngles += eulers;
}

public class Collider2D : Component { }

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);
}
