using System;
using System.Reflection;
using UnityEngine;

/// <summary>Plays the Inspector's part for the tests' scenes.</summary>
static class Inspector
{
    /// <summary>
    /// Gives every unset object field of a component (public or [SerializeField]) a placeholder, as a
    /// scene's author drags one in: a child object holding the component type the field asks for (a
    /// GameObject field gets an Animator, which popups and state objects are animated by), or a named
    /// Sprite or AudioClip. Arrays and fields already set are left alone.
    /// </summary>
    public static T Fill<T>(T component) where T : Component
    {
        for (Type t = component.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.GetValue(component) is UnityEngine.Object o && o) continue;
                object value = null;
                if (f.FieldType == typeof(GameObject)) value = Child(component, f.Name, typeof(Animator)).gameObject;
                else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract) value = Child(component, f.Name, f.FieldType);
                else if (f.FieldType == typeof(Sprite) || f.FieldType == typeof(AudioClip))
                {
                    var asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
                    asset.name = f.Name;
                    value = asset;
                }
                if (value != null) f.SetValue(component, value);
            }
        return component;
    }

    static Component Child(Component owner, string name, Type type)
    {
        var go = new GameObject(name);
        go.transform.parent = owner.transform;
        return type == typeof(Transform) ? go.transform : go.AddComponent(type);
    }
}
