// Stand-in for the Android resource table (part of the Mono.Android stand-in; not on this host): the
// app's compiled resources. An id is named through the app's generated Resource class (by
// reflection, as aapt made it); values come from the app's res/values XML files, which the app
// carries as embedded resources named "Resources/values/<file>.xml".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Android.Content.Res
{
    static partial class ResourceTable
    {
        static readonly object sync = new object();
        static Dictionary<int, KeyValuePair<string, string>> names;
        static Dictionary<string, int> ids;
        static Dictionary<string, XElement> values;

        static void Load()
        {
            lock (sync)
            {
                if (names != null)
                    return;
                names = new Dictionary<int, KeyValuePair<string, string>>();
                ids = new Dictionary<string, int>();
                values = new Dictionary<string, XElement>(StringComparer.OrdinalIgnoreCase);
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    foreach (var resourceName in assembly.GetManifestResourceNames().Where(n => n.StartsWith("Resources/values/", StringComparison.Ordinal)))
                    {
                        using (var stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            foreach (var element in XDocument.Load(stream).Root.Elements())
                                values[Kind(element.Name.LocalName) + "/" + (string)element.Attribute("name")] = element;
                        }
                    }
                    var resource = assembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Any(n => n.Name == "Layout"));
                    if (resource == null)
                        continue;
                    foreach (var kind in resource.GetNestedTypes())
                    {
                        foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                        {
                            var type = RType(kind.Name);
                            var id = (int)field.GetRawConstantValue();
                            names[id] = new KeyValuePair<string, string>(type, field.Name);
                            ids[type + "/" + field.Name.ToLowerInvariant()] = id;
                        }
                    }
                }
            }
        }

        // The XML element of a value, and the R type of a Resource nested class.
        static string Kind(string element)
        {
            return element == "integer-array" || element == "string-array" || element == "array" ? "array" : element;
        }

        static string RType(string nestedClass)
        {
            switch (nestedClass)
            {
                case "Attribute":
                    return "attr";
                case "Dimension":
                    return "dimen";
                case "Animation":
                    return "anim";
                case "Boolean":
                    return "bool";
                default:
                    return nestedClass.ToLowerInvariant();
            }
        }

        internal static int GetIdentifier(string name, string defType, string defPackage)
        {
            Load();
            var colon = name.IndexOf(':');
            // A package-qualified name such as "pkg:type/entry" always gives 0 here, and
            // defPackage is never read; Android's getIdentifier looks the name up in the package
            // it names.
            if (colon >= 0)
                return 0;
            var slash = name.IndexOf('/');
            var type = slash >= 0 ? name.Substring(0, slash) : defType;
            // Both this key and the stored keys are lowercased, so entry names match regardless of
            // case here, whereas Android's lookup is case-sensitive.
            var key = type + "/" + (slash >= 0 ? name.Substring(slash + 1) : name).ToLowerInvariant();
            return ids.TryGetValue(key, out var id) ? id : 0;
        }

        static XElement Value(int id, string type)
        {
            Load();
            if (!names.TryGetValue(id, out var name) || name.Key != type || !values.TryGetValue(type + "/" + name.Value, out var element))
                throw new Resources.NotFoundException("Resource ID #0x" + id.ToString("x"));
            return element;
        }

        // A value may name another one ("@integer/x").
        static string Resolve(string text)
        {
            text = text.Trim();
            if (!text.StartsWith("@", StringComparison.Ordinal))
                return text;
            var slash = text.IndexOf('/');
            var type = text.Substring(1, slash - 1);
            return values.TryGetValue(type + "/" + text.Substring(slash + 1), out var element) ? Resolve(element.Value) : text;
        }

        static readonly Dictionary<int, XElement> layouts = new Dictionary<int, XElement>();

        // A layout's XML, from the embedded resource "Resources/layout/<name>.xml" of the app; null when
        // the id names no layout the app carries.
        internal static XElement GetLayout(int id)
        {
            return GetXml(id, "layout");
        }

        // A menu's XML, from the embedded resource "Resources/menu/<name>.xml" of the app.
        internal static XElement GetMenu(int id)
        {
            return GetXml(id, "menu");
        }

        static XElement GetXml(int id, string type)
        {
            Load();
            // An id that names no layout or menu, or whose XML the app does not carry, gives null
            // here; Android's Resources.getLayout and getXml throw NotFoundException instead.
            if (!names.TryGetValue(id, out var name) || name.Key != type)
                return null;
            lock (sync)
            {
                if (layouts.TryGetValue(id, out var cached))
                    return cached;
                XElement layout = null;
                var resourceName = "Resources/" + type + "/" + name.Value + ".xml";
                foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
                {
                    var match = assembly.GetManifestResourceNames().FirstOrDefault(n => string.Equals(n, resourceName, StringComparison.OrdinalIgnoreCase));
                    if (match == null)
                        continue;
                    using (var stream = assembly.GetManifestResourceStream(match))
                        layout = XDocument.Load(stream).Root;
                    break;
                }
                layouts[id] = layout;
                return layout;
            }
        }

        // The id of a resource reference such as "@+id/name", "@id/name", "@layout/name" or
        // "@android:id/content"; 0 when none is known.
        internal static int GetReference(string reference)
        {
            if (string.IsNullOrEmpty(reference) || !reference.StartsWith("@", StringComparison.Ordinal))
                return 0;
            var text = reference.TrimStart('@', '+');
            var slash = text.IndexOf('/');
            if (slash < 0)
                return 0;
            var type = text.Substring(0, slash);
            var name = text.Substring(slash + 1);
            if (type.StartsWith("android:", StringComparison.Ordinal))
            {
                var kind = typeof(Android.Resource).GetNestedTypes().FirstOrDefault(t => RType(t.Name) == type.Substring("android:".Length));
                var field = kind?.GetFields(BindingFlags.Public | BindingFlags.Static)
                    .FirstOrDefault(f => f.IsLiteral && string.Equals(f.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                return field == null ? 0 : (int)field.GetRawConstantValue();
            }
            return GetIdentifier(name, type, null);
        }

        internal static string GetString(int id)
        {
            return Resolve(Value(id, "string").Value);
        }

        internal static int GetInteger(int id)
        {
            return int.Parse(Resolve(Value(id, "integer").Value), CultureInfo.InvariantCulture);
        }

        internal static int[] GetIntArray(int id)
        {
            return Value(id, "array").Elements("item").Select(i => int.Parse(Resolve(i.Value), CultureInfo.InvariantCulture)).ToArray();
        }

        internal static int GetColor(int id)
        {
            return Android.Graphics.Color.ParseColor(Resolve(Value(id, "color").Value)).ToArgb();
        }

        // Dimensions in pixels for the host's display ("16sp", "8dp", "2px").
        internal static float GetDimension(int id, Android.Util.DisplayMetrics metrics)
        {
            var text = Resolve(Value(id, "dimen").Value);
            var unit = new string(text.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var number = float.Parse(text.Substring(0, text.Length - unit.Length), CultureInfo.InvariantCulture);
            // Every unit other than px is multiplied by Density, so sp ignores the font scale and
            // pt, in and mm are treated like dp; Android converts each unit with its own factor.
            return unit == "px" ? number : number * metrics.Density;
        }
    }
}
