// Reads and writes JSON arrays with JsonUtility, which only handles objects, by wrapping the array
// in an object's Items field.
using System;
using UnityEngine;

public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        return JsonUtility.FromJson<Wrapper<T>>(json).Items;
    }

    public static string ToJson<T>(T[] array)
    {
        return JsonUtility.ToJson(new Wrapper<T> { Items = array });
    }

    /// <summary>
    /// Wraps a bare array, such as a server reply, so FromJson can read it.
    /// </summary>
    public static string fixJson(string value)
    {
        return "{\"Items\":" + value + "}";
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
