// Stands in for the ValueAs... members of the LitJson fork that the game was written against.
// The LitJson package served here (0.19.0) lacks them, so they are written again from their
// callers (Player, Commander, Character, Ship, Stone) as extension methods that hand on to
// JsonData.
using System.Collections.Generic;
using LitJson;

public static class JsonDataExtensions
{
    /// <summary>
    /// The members of an object, in their order. The values are the JsonData held by json itself.
    /// </summary>
    public static IDictionary<string, JsonData> ValueAsObject(this JsonData json)
    {
        CheckType(json, JsonType.Object, "an object");
        IDictionary<string, JsonData> members = new Dictionary<string, JsonData>();
        foreach (string key in json.Keys)
        {
            members.Add(key, json[key]);
        }
        return members;
    }

    /// <summary>
    /// The elements of an array, in their order.
    /// </summary>
    public static IList<JsonData> ValueAsArray(this JsonData json)
    {
        CheckType(json, JsonType.Array, "an array");
        IList<JsonData> elements = new List<JsonData>(json.Count);
        for (int i = 0; i < json.Count; i++)
        {
            elements.Add(json[i]);
        }
        return elements;
    }

    /// <summary>
    /// An int or a long within the range of int; the reader keeps large numbers as long.
    /// </summary>
    public static int ValueAsInt(this JsonData json)
    {
        CheckNotNull(json);
        IJsonWrapper wrapper = json;
        switch (wrapper.GetJsonType())
        {
            case JsonType.Int:
                return wrapper.GetInt();
            case JsonType.Long:
                return checked((int)wrapper.GetLong());
            default:
                throw new System.InvalidOperationException("JsonData is not an int but " + wrapper.GetJsonType());
        }
    }

    /// <summary>
    /// A double, or an int or long: a whole number such as 1.0 may have been written without its
    /// fraction and read back as an int.
    /// </summary>
    public static double ValueAsDouble(this JsonData json)
    {
        CheckNotNull(json);
        IJsonWrapper wrapper = json;
        switch (wrapper.GetJsonType())
        {
            case JsonType.Double:
                return wrapper.GetDouble();
            case JsonType.Int:
                return wrapper.GetInt();
            case JsonType.Long:
                return wrapper.GetLong();
            default:
                throw new System.InvalidOperationException("JsonData is not a number but " + wrapper.GetJsonType());
        }
    }

    public static bool ValueAsBoolean(this JsonData json)
    {
        CheckType(json, JsonType.Boolean, "a boolean");
        return ((IJsonWrapper)json).GetBoolean();
    }

    public static string ValueAsString(this JsonData json)
    {
        CheckType(json, JsonType.String, "a string");
        return ((IJsonWrapper)json).GetString();
    }

    private static void CheckNotNull(JsonData json)
    {
        // JSON null is read as a null JsonData reference.
        if (json == null)
        {
            throw new System.InvalidOperationException("JsonData is null");
        }
    }

    private static void CheckType(JsonData json, JsonType type, string name)
    {
        CheckNotNull(json);
        if (json.GetJsonType() != type)
        {
            throw new System.InvalidOperationException("JsonData is not " + name + " but " + json.GetJsonType());
        }
    }
}
