using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;

namespace GALMEZA.Patterns
{
    /// <summary>
    /// Helpers for objects, layers, positions, numbers and text.
    /// </summary>
    public static class Base
    {
        public static void SetLayer(GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
        }

        public static void SetLayerRecursive(GameObject gameObject, int layer)
        {
            gameObject.layer = layer;
            foreach (Transform child in gameObject.transform)
            {
                SetLayerRecursive(child.gameObject, layer);
            }
        }

        /// <summary>
        /// A random point of the box between min and max.
        /// </summary>
        public static Vector3 Random(Vector3 min, Vector3 max)
        {
            return new Vector3(UnityEngine.Random.Range(min.x, max.x), UnityEngine.Random.Range(min.y, max.y), UnityEngine.Random.Range(min.z, max.z));
        }

        /// <summary>
        /// The value kept within the box from root to root + size.
        /// </summary>
        public static Vector3 Clamp(Vector3 value, Vector3 root, Vector3 size)
        {
            return Vector3.Max(root, Vector3.Min(root + size, value));
        }

        /// <summary>
        /// The item nearest to the point, or null when there is none.
        /// </summary>
        public static T Closest<T>(this Vector3 point, IEnumerable<T> items) where T : Component
        {
            T closest = null;
            foreach (var item in items)
            {
                if (closest == null || Vector3.Distance(point, item.transform.position) < Vector3.Distance(point, closest.transform.position))
                {
                    closest = item;
                }
            }
            return closest;
        }

        /// <summary>
        /// Reads a vector written as "(x, y, z)"; the fallback when the text is not one.
        /// </summary>
        public static Vector3 ToVector(this string text, Vector3 fallback = default(Vector3))
        {
            if (string.IsNullOrEmpty(text))
            {
                return fallback;
            }
            var parts = text.Trim('(', ')', ' ').Split(',');
            if (parts.Length != 3)
            {
                return fallback;
            }
            float x, y, z;
            if (float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                && float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
            {
                return new Vector3(x, y, z);
            }
            return fallback;
        }

        /// <summary>
        /// Fades the graphic's colour to the target over the seconds, a step each frame.
        /// </summary>
        public static System.Collections.IEnumerator ColorFade(this UnityEngine.UI.Graphic graphic, Color target, float seconds)
        {
            Color start = graphic.color;
            for (float t = 0; t < seconds; t += Time.deltaTime)
            {
                graphic.color = Color.Lerp(start, target, t / seconds);
                yield return null;
            }
            graphic.color = target;
        }

        /// <summary>
        /// The value rounded to the nearest multiple of the step.
        /// </summary>
        public static float Round(this float value, float step)
        {
            return Mathf.Round(value / step) * step;
        }

        /// <summary>
        /// Puts the symbol before each capital letter inside the text: "AnimalFeed" gives "Animal Feed".
        /// </summary>
        public static string InsertSymbol(this string text, char symbol)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (i > 0 && char.IsUpper(text[i]) && text[i - 1] != symbol)
                {
                    result.Append(symbol);
                }
                result.Append(text[i]);
            }
            return result.ToString();
        }

        /// <summary>
        /// Objects to XML text and back.
        /// </summary>
        public static class XmlSerial
        {
            public static string GetXML(object data)
            {
                using (var writer = new StringWriter(CultureInfo.InvariantCulture))
                {
                    new XmlSerializer(data.GetType()).Serialize(writer, data);
                    return writer.ToString();
                }
            }

            /// <summary>
            /// Default for no text.
            /// </summary>
            public static T GetObjectFromXML<T>(string xml)
            {
                if (string.IsNullOrEmpty(xml)) return default(T);
                using (var reader = new StringReader(xml))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
                }
            }
        }
    }
}
