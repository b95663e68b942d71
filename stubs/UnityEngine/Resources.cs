// Stand-in for Unity's Resources: Load(path, type) reads Resources/<path>.json next to the program and
// builds a template object (outside the scene) holding a component of that type with the fields the
// JSON names; Transform fields and component fields (or arrays of them) become child objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

public static class Resources
{
    internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
    static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

    public static Object Load(string path, Type systemTypeInstance)
    {
        // The cache is keyed by path alone, so a later Load of that path with another type returns
        // the first object, where Unity would look for an asset of the asked type.
        if (cache.TryGetValue(path, out Object hit) && hit) return hit;
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
        if (!File.Exists(file)) return null;
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
        {
            GameObject root = Host.Template(Path.GetFileName(path));
            Component c = systemTypeInstance == typeof(GameObject) ? root.transform : root.AddComponent(systemTypeInstance);
            Fill(c, doc.RootElement);
            return cache[path] = c is Transform ? root : (Object)c;
        }
    }

    // Sets the fields the JSON object names; "position"/"rotation" (Euler) move the object itself.
    static void Fill(Component c, JsonElement obj)
    {
        foreach (JsonProperty p in obj.EnumerateObject())
        {
            FieldInfo f = c.GetType().GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) f.SetValue(c, Value(p.Value, f.FieldType, c.gameObject, p.Name, f.GetValue(c)));
            else if (p.Name == "position") c.transform.position = Vec(p.Value);
            else if (p.Name == "rotation") c.transform.rotation = Quaternion.Euler(Vec(p.Value));
            else Debug.LogWarning("Resources: " + c.GetType().Name + " has no field " + p.Name);
        }
    }

    static Vector3 Vec(JsonElement e)
    {
        var v = new float[3];
        int i = 0;
        foreach (JsonElement x in e.EnumerateArray()) if (i < 3) v[i++] = x.GetSingle();
        return new Vector3(v[0], v[1], v[2]);
    }

    static object Value(JsonElement e, Type t, GameObject holder, string name, object old)
    {
        if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? old : null;
        if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
        if (t == typeof(Vector3)) return Vec(e);
        if (t.IsArray)
        {
            Type et = t.GetElementType();
            var a = Array.CreateInstance(et, e.GetArrayLength());
            int i = 0;
            foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Value(x, et, holder, name + i, null), i++);
            return a;
        }
        if (t == typeof(Transform) || typeof(Component).IsAssignableFrom(t))
        {
            var child = new GameObject(name);
            child.transform.SetParent(holder.transform);
            Component c = t == typeof(Transform) ? child.transform : child.AddComponent(t);
            Fill(c, e);
            return c;
        }
        if (t == typeof(string) && e.ValueKind != JsonValueKind.String) return e.GetRawText();
        return JsonSerializer.Deserialize(e.GetRawText(), t, options);
    }
}
