// Stand-in for Mono.Android (not on this host): the layout inflater's work. A layout of the app
// (res/layout/<name>.xml, carried by the app as an embedded resource) becomes a tree of views of the
// types its elements name, each with its id and, where given, its text, hint and visibility. Nothing
// is measured or drawn. A menu of the app (res/menu/<name>.xml) becomes menu items with their ids and
// action views.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Widget;

namespace Android.Views
{
    static class LayoutInflation
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";
        static readonly object sync = new object();
        static Dictionary<string, Type> viewTypes;
        static readonly HashSet<string> unknownTags = new HashSet<string>();

        // The attributes of the view's element: a reference one ("@layout/x") gives its id, any one its text.
        sealed class LayoutAttributeSet : Java.Lang.Object, Android.Util.IAttributeSet
        {
            readonly XElement element;

            internal LayoutAttributeSet(XElement element)
            {
                this.element = element;
            }

            public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
            {
                var id = ResourceTable.GetReference((string)element.Attribute(XName.Get(attribute, namespaceURI ?? "")));
                return id == 0 ? defaultValue : id;
            }

            public string GetAttributeValue(string namespaceURI, string name)
            {
                return (string)element.Attribute(XName.Get(name, namespaceURI ?? ""));
            }
        }

        // The views of the layout, under root when attachToRoot; null when the app has no such layout.
        internal static View Inflate(Context context, int resource, ViewGroup root, bool attachToRoot)
        {
            var layout = ResourceTable.GetLayout(resource);
            // Android's inflater throws Resources.NotFoundException for a missing layout, so only
            // callers of this one see null.
            if (layout == null)
                return null;
            // Here a merge layout is added to root even when attachToRoot is false, and with a
            // null root its views are built, dropped and null is returned; Android throws
            // InflateException in both cases.
            if (layout.Name.LocalName == "merge")
            {
                AddChildren(context, layout, root);
                return root;
            }
            var view = Create(context, layout, root);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        // The menu's items, each with its id and the view of its app:actionLayout.
        internal static void InflateMenu(Context context, int resource, MenuStandIn menu)
        {
            var xml = ResourceTable.GetMenu(resource);
            if (xml == null)
                return;
            foreach (var element in xml.Descendants("item"))
            {
                var item = (MenuItemStandIn)menu.Add(ResourceTable.GetReference((string)element.Attribute(AndroidNs + "id")), null);
                var actionLayout = ResourceTable.GetReference((string)element.Attribute(AppNs + "actionLayout"));
                if (actionLayout != 0)
                    item.ActionView = Inflate(context, actionLayout, null, false);
            }
        }

        static View Create(Context context, XElement element, ViewGroup parent)
        {
            if (element.Name.LocalName == "include")
            {
                var included = ResourceTable.GetLayout(ResourceTable.GetReference((string)element.Attribute("layout")));
                // A missing included layout gives an empty plain view here, where Android throws.
                if (included == null)
                    return new View(context);
                var includedView = Create(context, included, parent);
                var includeId = (string)element.Attribute(AndroidNs + "id");
                if (includeId != null)
                    includedView.Id = ResourceTable.GetReference(includeId);
                return includedView;
            }
            var tag = element.Name.LocalName == "view" ? (string)element.Attribute("class") : element.Name.LocalName;
            // A tag that names no known view class becomes a FrameLayout when it has child
            // elements and a View otherwise, where Android throws InflateException.
            var view = New(ResolveType(tag) ?? (element.HasElements ? typeof(FrameLayout) : typeof(View)), context, element);
            Apply(view, element, parent);
            if (view is ViewGroup group)
                AddChildren(context, element, group);
            view.FinishInflate();
            return view;
        }

        static void AddChildren(Context context, XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                // The requestFocus element is skipped, so unlike on Android no view takes focus
                // from it.
                if (child.Name.LocalName == "requestFocus")
                    continue;
                if (child.Name.LocalName == "merge")
                {
                    AddChildren(context, child, parent);
                    continue;
                }
                var view = Create(context, child, parent);
                if (parent != null)
                    parent.AddView(view);
            }
        }

        static View New(Type type, Context context, XElement element)
        {
            var withAttributes = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            if (withAttributes != null)
                return (View)withAttributes.Invoke(new object[] { context, new LayoutAttributeSet(element) });
            return (View)Activator.CreateInstance(type, context);
        }

        static void Apply(View view, XElement element, ViewGroup parent)
        {
            var id = (string)element.Attribute(AndroidNs + "id");
            if (id != null)
                view.Id = ResourceTable.GetReference(id);
            if (view is TextView textView)
            {
                var text = (string)element.Attribute(AndroidNs + "text");
                if (text != null)
                    textView.Text = Text(text);
                var hint = (string)element.Attribute(AndroidNs + "hint");
                if (hint != null)
                    textView.Hint = Text(hint);
            }
            switch ((string)element.Attribute(AndroidNs + "visibility"))
            {
                case "gone":
                    view.Visibility = ViewStates.Gone;
                    break;
                case "invisible":
                    view.Visibility = ViewStates.Invisible;
                    break;
            }
            if (parent != null)
                view.LayoutParameters = LayoutParameters(view, element, parent);
        }

        static string Text(string value)
        {
            if (!value.StartsWith("@string/", StringComparison.Ordinal))
                return value;
            var id = ResourceTable.GetReference(value);
            return id == 0 ? value : ResourceTable.GetString(id);
        }

        // The layout parameters of the parent's kind (LinearLayout.LayoutParams in a LinearLayout, ...).
        static ViewGroup.LayoutParams LayoutParameters(View view, XElement element, ViewGroup parent)
        {
            var width = Size((string)element.Attribute(AndroidNs + "layout_width"), view);
            var height = Size((string)element.Attribute(AndroidNs + "layout_height"), view);
            // Only width and height are passed on: margins, weight and gravity in the element are
            // dropped, where Android builds the parameters through the parent's
            // generateLayoutParams.
            for (var type = parent.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                var nested = type.GetNestedType("LayoutParams", BindingFlags.Public);
                var constructor = nested != null && typeof(ViewGroup.LayoutParams).IsAssignableFrom(nested)
                    ? nested.GetConstructor(new[] { typeof(int), typeof(int) })
                    : null;
                if (constructor != null)
                    return (ViewGroup.LayoutParams)constructor.Invoke(new object[] { width, height });
            }
            return new ViewGroup.MarginLayoutParams(width, height);
        }

        static int Size(string value, View view)
        {
            switch (value)
            {
                case null:
                case "wrap_content":
                    return ViewGroup.LayoutParams.WrapContent;
                case "match_parent":
                case "fill_parent":
                    return ViewGroup.LayoutParams.MatchParent;
            }
            var unit = new string(value.SkipWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            if (!float.TryParse(value.Substring(0, value.Length - unit.Length), NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                return ViewGroup.LayoutParams.WrapContent;
            // Every unit but px is scaled by density, so sp ignores the font scale and pt, in and
            // mm are treated as dp; a reference such as @dimen/x gives WrapContent, where Android
            // resolves it.
            return (int)(unit == "px" ? number : number * view.Resources.DisplayMetrics.Density);
        }

        // The view class an element names: a framework widget by its simple name (TextView), any other by
        // its full name, whose package is written in lower case in layouts (com.quadevo.bratera.X,
        // androidx.recyclerview.widget.RecyclerView, com.google.android.material.tabs.TabLayout).
        static Type ResolveType(string tag)
        {
            if (string.IsNullOrEmpty(tag))
                return null;
            lock (sync)
            {
                // A tag not found is looked for once more after loading the assemblies referenced since.
                if (viewTypes == null || (!Find(tag, out _) && unknownTags.Add(tag)))
                    viewTypes = ViewTypes();
                return Find(tag, out var type) ? type : null;
            }
        }

        static bool Find(string tag, out Type type)
        {
            // Names are matched in lower case with a leading com. dropped, where Android loads the
            // class by its exact name.
            var name = tag.ToLowerInvariant();
            var candidates = name.Contains(".")
                ? new[] { name, name.StartsWith("com.", StringComparison.Ordinal) ? name.Substring(4) : name }
                : new[] { "android.widget." + name, "android.views." + name, "android.webkit." + name };
            foreach (var candidate in candidates)
            {
                if (viewTypes.TryGetValue(candidate, out type))
                    return true;
            }
            type = null;
            return false;
        }

        // Every view class of the loaded assemblies and those they reference, by lower-case full name.
        static Dictionary<string, Type> ViewTypes()
        {
            var assemblies = new Dictionary<string, Assembly>();
            var pending = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic));
            while (pending.Count > 0)
            {
                var assembly = pending.Dequeue();
                if (assemblies.ContainsKey(assembly.FullName))
                    continue;
                assemblies[assembly.FullName] = assembly;
                foreach (var reference in assembly.GetReferencedAssemblies())
                {
                    if (assemblies.ContainsKey(reference.FullName))
                        continue;
                    try
                    {
                        pending.Enqueue(Assembly.Load(reference));
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            var types = new Dictionary<string, Type>();
            foreach (var assembly in assemblies.Values)
            {
                Type[] exported;
                try
                {
                    exported = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    exported = e.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in exported.Where(t => t.FullName != null && !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(View).IsAssignableFrom(t)))
                    types[type.FullName.Replace('+', '.').ToLowerInvariant()] = type;
            }
            return types;
        }
    }
}
