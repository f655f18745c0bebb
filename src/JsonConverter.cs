/*
 * A System.Text.Json converter that lets a string property accept either a JSON string or a JSON
 * number. Numbers are turned into their text, and writing emits a JSON string or null.
 */
using System;
using System.Text;
using System.Text.Json.Serialization;
using System.Text.Encodings.Web;
using System.Text.Unicode;

namespace printer
{
    class JsonConverter : JsonConverter<string>
    {
        public override string Read(ref System.Text.Json.Utf8JsonReader reader, Type typeToConvert, System.Text.Json.JsonSerializerOptions options)
        {
            switch (reader.TokenType)
            {
                case System.Text.Json.JsonTokenType.String:
                    return reader.GetString();
                case System.Text.Json.JsonTokenType.Number:
                    // 尝试按不同数字类型读取
                    if (reader.TryGetInt32(out int intVal))
                        return intVal.ToString();
                    if (reader.TryGetInt64(out long longVal))
                        return longVal.ToString();
                    if (reader.TryGetDecimal(out decimal decimalVal))
                        return decimalVal.ToString();
                    if (reader.TryGetDouble(out double doubleVal))
                        return doubleVal.ToString();
                    return "";
                default:
                    // Booleans, arrays and objects are rejected with JsonException.
                    throw new System.Text.Json.JsonException(
                        $"无法将 {reader.TokenType} 转换为字符串"
                    );
            }
        }

        public override void Write(System.Text.Json.Utf8JsonWriter writer, string value, System.Text.Json.JsonSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNullValue();
                return;
            }
            writer.WriteStringValue(value);
        }
    }
}
