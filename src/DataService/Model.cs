/*
 * Base of every stored model: an Id, and the properties of each kind that PropertyType lists,
 * written to and read from one JSON value per row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using DataService.Internal;

public class Model
{
    /// <summary>
    /// The order here must match PropertyType from Int on, since KindOf adds the index to
    /// PropertyType.Int.
    /// </summary>
    static readonly Type[] Scalars = { typeof(int), typeof(long), typeof(string), typeof(bool), typeof(float), typeof(double) };

    public string Id { get; set; }

    public static PropertyType KindOf(Type type)
    {
        int scalar = Array.IndexOf(Scalars, type);
        if (scalar >= 0)
        {
            // A float is at index 4, so it maps to PropertyType.Int + 4.
            return PropertyType.Int + scalar;
        }
        if (type.IsEnum)
        {
            return PropertyType.Enum;
        }
        if (typeof(Model).IsAssignableFrom(type))
        {
            return PropertyType.Model;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            var item = KindOf(type.GetGenericArguments()[0]);
            if (item >= PropertyType.Int && item <= PropertyType.Double)
            {
                // A list of a scalar keeps the same offset: List<string> has offset 2 and maps to
                // ListInt + 2, while lists of other item kinds fall through to None.
                return PropertyType.ListInt + (item - PropertyType.Int);
            }
            if (item == PropertyType.Model)
            {
                return PropertyType.ListModel;
            }
        }
        return PropertyType.None;
    }

    static IEnumerable<PropertyInfo> Stored(Type type)
    {
        // Only public properties with both a getter and a setter and a known kind are stored; Id
        // is one of them.
        return type.GetProperties().Where(p => p.CanRead && p.CanWrite && KindOf(p.PropertyType) != PropertyType.None);
    }

    public string ToJson()
    {
        return JsonSerializer.Serialize(Stored(GetType()).ToDictionary(p => p.Name, p => p.GetValue(this)));
    }

    public static Model FromJson(Type type, string json)
    {
        // The type needs a parameterless constructor, and properties missing from the JSON keep
        // the values it gives them.
        var model = (Model)Activator.CreateInstance(type);
        using (var document = JsonDocument.Parse(json))
        {
            foreach (var property in Stored(type))
            {
                JsonElement value;
                if (document.RootElement.TryGetProperty(property.Name, out value))
                {
                    // Each value is converted to the property's declared type.
                    property.SetValue(model, value.Deserialize(property.PropertyType));
                }
            }
        }
        return model;
    }
}
