// Stand-in for Unity's JsonUtility (UnityEngine): writes and reads the public and [SerializeField] fields of an
// object, its serializable classes, structs, arrays and lists, as Unity's serializer does.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions strings = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Given a top-level array or list, this stub writes a JSON array, while Unity's ToJson
        /// gives "{}" for those.
        /// </summary>
        public static string ToJson(object obj)
        {
            var json = new StringBuilder();
            Write(json, obj);
            return json.ToString();
        }

        /// <summary> Overwrites the fields that the JSON names; malformed JSON throws ArgumentException. </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try
            {
                using (var document = JsonDocument.Parse(json))
                {
                    Read(document.RootElement, objectToOverwrite.GetType(), objectToOverwrite);
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            return type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))
                    && !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Delegate).IsAssignableFrom(f.FieldType)
                    && !(f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() != typeof(System.Collections.Generic.List<>)))
                .ToArray();
        }

        static void Write(StringBuilder json, object value)
        {
            switch (value)
            {
                // In this stub, a null field is written as JSON null. Unity's serializer does not
                // keep nulls: it writes a null string as "" and a null serializable class as an
                // object with default fields.
                case null:
                    json.Append("null");
                    break;
                case string text:
                    json.Append(JsonSerializer.Serialize(text, strings));
                    break;
                case bool flag:
                    json.Append(flag ? "true" : "false");
                    break;
                case Enum _:
                    json.Append(Convert.ToInt64(value));
                    break;
                case IConvertible number:
                    json.Append(number.ToString(CultureInfo.InvariantCulture));
                    break;
                case IList list:
                    json.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        json.Append(i == 0 ? "" : ",");
                        Write(json, list[i]);
                    }
                    json.Append(']');
                    break;
                default:
                    json.Append('{');
                    var first = true;
                    foreach (var field in Fields(value.GetType()))
                    {
                        json.Append(first ? "\"" : ",\"").Append(field.Name).Append("\":");
                        Write(json, field.GetValue(value));
                        first = false;
                    }
                    json.Append('}');
                    break;
            }
        }

        static object Read(JsonElement element, Type type, object existing)
        {
            if (type == typeof(string))
            {
                return element.GetString();
            }
            if (type == typeof(bool))
            {
                return element.GetBoolean();
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, element.GetInt64());
            }
            if (type.IsPrimitive)
            {
                return Convert.ChangeType(element.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                var itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = element.EnumerateArray().Select(item => Read(item, itemType, null)).ToArray();
                var list = type.IsArray ? Array.CreateInstance(itemType, items.Length) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Length; i++)
                {
                    if (type.IsArray)
                    {
                        list[i] = items[i];
                    }
                    else
                    {
                        list.Add(items[i]);
                    }
                }
                return list;
            }
            var target = existing ?? Activator.CreateInstance(type);
            foreach (var property in element.EnumerateObject())
            {
                var field = Fields(type).FirstOrDefault(f => f.Name == property.Name);
                field?.SetValue(target, Read(property.Value, field.FieldType, field.GetValue(target)));
            }
            return target;
        }
    }
}
