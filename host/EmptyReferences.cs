using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The references that a scene leaves empty: state the code sets itself while it runs (the
// selected object, the operation in hand, the chosen shop cell). The engine points every empty
// reference of a loaded scene at the scene's object of that type; this object, made first in
// the scene, wakes first and empties these again before any other object wakes.
public class EmptyReferences : MonoBehaviour
{
    private readonly List<KeyValuePair<Component, string>> fields_ = new List<KeyValuePair<Component, string>>();

    public void Add(Component component, params string[] fields)
    {
        foreach (string field in fields)
        {
            fields_.Add(new KeyValuePair<Component, string>(component, field));
        }
    }

    private static object Get(Component component, string field)
    {
        for (System.Type t = component.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                return f.GetValue(component);
            }
        }
        return null;
    }

    private void Awake()
    {
        foreach (KeyValuePair<Component, string> entry in fields_)
        {
            // A blank object that the engine made for the reference goes too.
            Component made = Get(entry.Key, entry.Value) as Component;
            if (made != null && made.gameObject.name == entry.Value)
            {
                Destroy(made.gameObject);
            }
            Prefabs.Set(entry.Key, entry.Value, null);
        }
    }
}
