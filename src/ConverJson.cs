/*
 * Reads typed values out of a Newtonsoft JObject with a fallback: each getter returns def when the
 * field is absent or when reading or converting it throws for any reason, including a null json
 * argument. EditorJson inherits these helpers to fill its models.
 */
using Newtonsoft.Json.Linq;
using System;

namespace printer
{
    class ConverJson
    {
        internal static int getIntValue(JObject json, string field, int def)
        {
            try
            {
                // Convert.ToInt32 parses the token's text, so "12" gives 12 but "12.5" throws and
                // yields def.
                if (json.ContainsKey(field))
                    return Convert.ToInt32(json[field].ToString());
                else
                    return def;
            }
            catch (Exception e)
            {
                return def;
            }
        }
        internal static float getFloatValue(JObject json, string field, float def)
        {
            try
            {
                if (json.ContainsKey(field))
                    return (float)json[field];
                else
                    return def;
            }
            catch (Exception e)
            {
                return def;
            }
        }
        internal static string getStringValue(JObject json, string field, string def)
        {
            try
            {
                if (json.ContainsKey(field))
                    return json[field].ToString();
                else
                    return def;
            }
            catch (Exception e)
            {
                return def;
            }
        }
        internal static bool getBooleanValue(JObject json, string field, bool def)
        {
            try
            {
                // The comparison ignores case, so "True" gives true, but any other present value,
                // such as "1", gives false rather than def.
                if (json.ContainsKey(field))
                    return "true".Equals(json[field].ToString().ToLower());
                else
                    return def;
            }
            catch (Exception e)
            {
                return def;
            }
        }
    }
}
