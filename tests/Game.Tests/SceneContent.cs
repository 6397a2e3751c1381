using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The scene content a job's screen holds, built as the scene would: blank objects under a component.</summary>
static class SceneContent
{
    static readonly Type[] UiTypes =
    {
        typeof(Text), typeof(Image), typeof(Button), typeof(Dropdown), typeof(InputField), typeof(Scrollbar),
        typeof(Animator), typeof(AudioSource), typeof(Camera), typeof(Fading), typeof(RectTransform),
    };

    /// <summary>Gives each empty inspector reference of a component (UI control, object, asset) one of its own, under it.</summary>
    public static T Wire<T>(T component) where T : Component
    {
        for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector))) continue;
                if (f.GetValue(component) is UnityEngine.Object set && set != null) continue;
                if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) f.SetValue(component, ScriptableObject.CreateInstance(f.FieldType));
                else if (Array.IndexOf(UiTypes, f.FieldType) >= 0) f.SetValue(component, Child(component, f.Name, f.FieldType).GetComponent(f.FieldType));
                else if (f.FieldType == typeof(GameObject)) f.SetValue(component, Child(component, f.Name));
                else if (f.FieldType == typeof(Transform)) f.SetValue(component, Child(component, f.Name).transform);
            }
        return component;
    }

    /// <summary>An object under parent; its components wake only if the parent is awake.</summary>
    public static GameObject Child(Component parent, string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        foreach (var type in components) go.AddComponent(type);
        return go;
    }
}
