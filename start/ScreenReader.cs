// Reads what a screen shows, as a user sees it: the activity's visible views (texts, fields, buttons,
// lists' rows, tabs, its options menu and drawer) and the Forms page it shows (labels, entries, buttons,
// pickers, lists' rows, toolbar items, tabs), in order, each with what a touch on it reaches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Views;
using Android.Widget;
using Forms = Xamarin.Forms;

/// <summary>One thing shown on the screen: its kind, its name (x:Name or view id) and text, and what it is.</summary>
sealed class ScreenItem
{
    /// <summary>
    /// One of the fixed words this reader writes: title, menu, drawer, edit, checkbox, button,
    /// label, spinner, row, group, tab, toolbar, search, editor, entry, picker, date, time, switch
    /// or web.
    /// </summary>
    public string Kind;
    /// <summary>
    /// Holds the Resource.Id field name of an Android view, the x:Name field of a Forms element or
    /// a picture's file name; it is null when none is known, and labels get one only when they take
    /// a touch.
    /// </summary>
    public string Name;
    public string Text;
    /// <summary>
    /// Holds a field's hint or placeholder, or a Forms picker's Title.
    /// </summary>
    public string Hint;
    /// <summary>
    /// Holds short remarks such as "disabled", "on"/"off", "shown" for the current Forms tab, or
    /// which call threw.
    /// </summary>
    public string Note;
    /// <summary>
    /// Holds what a touch acts on: the view, menu item, tab or Forms element itself; for a row it
    /// is the row's RowOf.
    /// </summary>
    public object Target;
    /// <summary>
    /// Holds the container: the RowOf a part sits in, the list that owns a row, the activity for
    /// menu items, the NavigationView for drawer items or the TabbedPage for Forms tabs; it is null
    /// at the top level.
    /// </summary>
    public object Owner;
    /// <summary>
    /// Holds a row's position in its list or group; it stays -1 for anything else, including a
    /// ListView group header.
    /// </summary>
    public int Index = -1;
    /// <summary>
    /// Holds the group of a grouped ListView or the section of a TableView; -1 when the list has no
    /// groups.
    /// </summary>
    public int Group = -1;
    /// <summary>
    /// Holds the items read inside a row; it is null for every item that is not a row.
    /// </summary>
    public List<ScreenItem> Parts;

    /// <summary>
    /// Renders one line, for example Kind "entry", Name "txtName", Hint "Name", Note "disabled",
    /// Text "abc" gives "entry txtName (Name, disabled): abc".
    /// </summary>
    public override string ToString()
    {
        // Null or empty hint and note are dropped, so no stray comma or empty parentheses appear.
        var notes = string.Join(", ", new[] { Hint, Note }.Where(n => !string.IsNullOrEmpty(n)));
        var head = Kind + (Name != null ? " " + Name : "") + (notes.Length > 0 ? " (" + notes + ")" : "");
        return string.IsNullOrEmpty(Text) ? head : head + ": " + Text;
    }
}

/// <summary>The row of a list a part belongs to.</summary>
sealed class RowOf
{
    /// <summary>
    /// Holds the AdapterView, RecyclerView or Forms ListView, ItemsView or TableView the row is in.
    /// </summary>
    public object List;
    /// <summary>
    /// Holds the position in the list or group; -1 for a ListView group header.
    /// </summary>
    public int Index;
    public int Group = -1;
    /// <summary>
    /// Holds the row's Android view, the RecyclerView holder's item view, the Forms Cell, or the
    /// ItemsView's data item.
    /// </summary>
    public object Content;
}

sealed class ScreenReader
{
    /// <summary>
    /// Caps the rows read from each list: with 75 items, rows 0 to 59 are read and then one "... 15
    /// more" row is added.
    /// </summary>
    const int MostRows = 60;

    /// <summary>
    /// Maps id value to Resource.Id field name; it is filled once in the constructor and only read
    /// afterwards.
    /// </summary>
    readonly Dictionary<int, string> idNames;
    /// <summary>
    /// Compares elements by reference, so elements that override Equals stay apart; it is emptied
    /// at the start of each Read and refilled by NoteNames as pages and views are walked.
    /// </summary>
    readonly Dictionary<Forms.Element, string> formsNames = new Dictionary<Forms.Element, string>(ReferenceEqualityComparer.Instance);
    /// <summary>
    /// Keyed weakly by adapter, so an entry goes away with its adapter; it maps position to the
    /// last view GetView returned, to be handed back as convertView.
    /// </summary>
    readonly ConditionalWeakTable<object, Dictionary<int, View>> rowViews = new ConditionalWeakTable<object, Dictionary<int, View>>();
    /// <summary>
    /// Maps, for each ItemsView, a data item to the view made for it from the template, so each
    /// item's view is made once and then reused.
    /// </summary>
    readonly ConditionalWeakTable<Forms.ItemsView, Dictionary<object, Forms.View>> itemViews = new ConditionalWeakTable<Forms.ItemsView, Dictionary<object, Forms.View>>();
    /// <summary>
    /// Maps, for each RecyclerView adapter, a position to its bound view holder; the map is emptied
    /// when the data changes (see recyclerBoundAt).
    /// </summary>
    readonly ConditionalWeakTable<AndroidX.RecyclerView.Widget.RecyclerView.Adapter, Dictionary<int, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>> recyclerHolders = new ConditionalWeakTable<AndroidX.RecyclerView.Widget.RecyclerView.Adapter, Dictionary<int, AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder>>();
    /// <summary>
    /// Holds the adapter's DataSetChanges value, boxed, as it was when the holders were last bound.
    /// </summary>
    readonly ConditionalWeakTable<AndroidX.RecyclerView.Widget.RecyclerView.Adapter, object> recyclerBoundAt = new ConditionalWeakTable<AndroidX.RecyclerView.Widget.RecyclerView.Adapter, object>();
    /// <summary>
    /// Holds, for each activity, the fragment key the menu was built for and the menu itself, so
    /// the menu is rebuilt only when that key changes.
    /// </summary>
    readonly ConditionalWeakTable<Activity, Tuple<string, IMenu>> optionsMenus = new ConditionalWeakTable<Activity, Tuple<string, IMenu>>();
    /// <summary>
    /// Static, so it is shared by every reader on any thread; NoteNames locks it while reading and
    /// filling it.
    /// </summary>
    static readonly Dictionary<Type, FieldInfo[]> generatedFields = new Dictionary<Type, FieldInfo[]>();

    /// <summary>
    /// Scans every type named Id nested in a type named Resource, and takes its public const int
    /// fields; TryAdd keeps the first name seen when two fields share one value.
    /// </summary>
    public ScreenReader(Assembly appAssembly)
    {
        // The aapt-made Resource.Id class of the app: id value -> field name.
        idNames = new Dictionary<int, string>();
        foreach (var type in appAssembly.GetTypes().Where(t => t.Name == "Id" && t.DeclaringType?.Name == "Resource"))
            foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.IsLiteral && f.FieldType == typeof(int)))
                idNames.TryAdd((int)field.GetRawConstantValue(), field.Name);
    }

    /// <summary>
    /// Returns null for a null view or for an id with no Resource.Id field, such as a view that was
    /// given no id.
    /// </summary>
    public string IdName(View view)
    {
        return view != null && idNames.TryGetValue(view.Id, out var name) ? name : null;
    }

    /// <summary>
    /// Searches linearly and returns the value of the first entry whose name matches, or null when
    /// no field has that name.
    /// </summary>
    public int? IdOf(string name)
    {
        foreach (var entry in idNames)
            if (entry.Value == name)
                return entry.Key;
        return null;
    }

    /// <summary>The Forms application an activity shows, or null.</summary>
    public static Forms.Application FormsApplication(Activity activity)
    {
        // Returns null when the activity does not derive from FormsApplicationActivity.
        return (activity as Xamarin.Forms.Platform.Android.FormsApplicationActivity)?.FormsApplication;
    }

    /// <summary>The page in front: the top modal page, else the main page, and in it the page a container shows.</summary>
    public static Forms.Page ShownPage(Activity activity)
    {
        // Takes the last page on the main page's modal stack, or the main page when that stack is
        // empty.
        var main = FormsApplication(activity)?.MainPage;
        var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
        // Descends one container at a time: a NavigationPage whose current page is C becomes C,
        // and a TabbedPage becomes its selected child. A container whose current page is null is
        // returned itself.
        while (true)
        {
            switch (page)
            {
                case Forms.NavigationPage navigation when navigation.CurrentPage != null:
                    page = navigation.CurrentPage;
                    continue;
                case Forms.TabbedPage tabbed when tabbed.CurrentPage != null:
                    page = tabbed.CurrentPage;
                    continue;
                case Forms.CarouselPage carousel when carousel.CurrentPage != null:
                    page = carousel.CurrentPage;
                    continue;
                // A FlyoutPage is entered only when Detail is set, and it shows its Flyout while
                // IsPresented is true.
                case Forms.FlyoutPage flyout when flyout.Detail != null:
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    continue;
            }
            return page;
        }
    }

    /// <summary>
    /// Produces, for example, "screen: App.MainActivity showing App.LoginPage"; the " showing" part
    /// is left out when no Forms page is shown.
    /// </summary>
    public static string Header(Activity activity)
    {
        if (activity == null)
            return "screen: none";
        var page = ShownPage(activity);
        return $"screen: {activity.GetType().FullName}{(page != null ? " showing " + page.GetType().FullName : "")}";
    }

    /// <summary>What the screen shows, in order; withMenu also makes the options menu (Android makes it once the screen is up).</summary>
    public List<ScreenItem> Read(Activity activity, bool withMenu)
    {
        // Lists items in this order: title, menu, the Android view tree, then the Forms page, so
        // Forms items follow the Android views that host them.
        var items = new List<ScreenItem>();
        if (activity == null)
            return items;
        // Emptied here so that x:Names from an earlier screen cannot name elements on this one.
        formsNames.Clear();
        var title = ActivityTitle(activity);
        if (!string.IsNullOrEmpty(title))
            items.Add(new ScreenItem { Kind = "title", Text = title });
        // Reading the menu calls the activity's and fragments' menu callbacks, so it happens only
        // when the caller asks for it.
        if (withMenu)
            ReadMenu(activity, items);
        ReadView(activity.Window.DecorView, items, null);
        ReadForms(activity, items);
        return items;
    }

    static string ActivityTitle(Activity activity)
    {
        // Prefers the support action bar's title, then the platform action bar's, then the
        // activity's own Title.
        return (activity as AndroidX.AppCompat.App.AppCompatActivity)?.SupportActionBar.Title ?? activity.ActionBar?.Title ?? activity.Title;
    }

    // The options menu, made as Android makes it: once for the screen, and again when the fragments that add to it change.
    void ReadMenu(Activity activity, List<ScreenItem> items)
    {
        // Only visible fragments that declared an options menu add to it; an activity that is not
        // a FragmentActivity has none.
        var fragments = (activity as AndroidX.Fragment.App.FragmentActivity)?.SupportFragmentManager.Fragments
            .Where(f => f.HasOptionsMenu && f.IsVisible).ToList() ?? new List<AndroidX.Fragment.App.Fragment>();
        // Joins identity hash codes, so the key changes when a contributing fragment is added,
        // removed or reordered; it is empty when no fragment contributes.
        var key = string.Join(",", fragments.Select(RuntimeHelpers.GetHashCode));
        if (!optionsMenus.TryGetValue(activity, out var made) || made.Item1 != key)
        {
            var menu = ActivityHost.NewMenu();
            try
            {
                // Calls the activity's create, then each fragment's create, then prepare, as
                // Android does; if any of them returns false the menu counts as hidden and an
                // empty menu is cached.
                var show = activity.OnCreateOptionsMenu(menu);
                foreach (var fragment in fragments)
                    fragment.OnCreateOptionsMenu(menu, activity.MenuInflater);
                // Prepare sits left of the &&, so it runs even when the create step already
                // returned false.
                show = activity.OnPrepareOptionsMenu(menu) && show;
                made = Tuple.Create(key, show ? menu : ActivityHost.NewMenu());
            }
            catch (Exception e)
            {
                // A throwing callback is reported as one menu item, and an empty menu is cached
                // under the same key, so the callback is not called again until the fragments
                // change.
                items.Add(new ScreenItem { Kind = "menu", Note = "OnCreateOptionsMenu threw " + e.GetType().Name, Text = e.Message });
                made = Tuple.Create(key, ActivityHost.NewMenu());
            }
            optionsMenus.AddOrUpdate(activity, made);
        }
        // Reads items from the cached menu on every call, so visibility changes made later on that
        // menu object still show.
        AddMenuItems(made.Item2, "menu", activity, items);
    }

    /// <summary>
    /// Skips hidden items; an item with no title is listed with empty text.
    /// </summary>
    static void AddMenuItems(IMenu menu, string kind, object owner, List<ScreenItem> items)
    {
        for (int i = 0; i < menu.Size(); i++)
        {
            var item = menu.GetItem(i);
            if (item.IsVisible)
                items.Add(new ScreenItem { Kind = kind, Text = item.TitleFormatted?.ToString() ?? "", Target = item, Owner = owner });
        }
    }

    // ---- Android views ----

    void ReadView(View view, List<ScreenItem> items, RowOf row)
    {
        // A view that is invisible or gone hides its whole subtree, because its children are never
        // reached.
        if (view == null || view.Visibility != ViewStates.Visible)
            return;
        var name = IdName(view);
        // Case order matters: EditText, CompoundButton and Button are all TextViews, and Spinner
        // is an AdapterView, so the narrower types come first. Leaf cases return without reading
        // children, while NavigationView breaks so that its children are read too.
        switch (view)
        {
            case EditText edit:
                items.Add(new ScreenItem { Kind = "edit", Name = name, Text = edit.Text, Hint = edit.Hint, Note = Disabled(!edit.Enabled), Target = edit, Owner = row });
                return;
            case CompoundButton check:
                // The Note combines state and enablement, for example "on, disabled".
                items.Add(new ScreenItem { Kind = "checkbox", Name = name, Text = check.Text, Note = (check.Checked ? "on" : "off") + (check.Enabled ? "" : ", disabled"), Target = check, Owner = row });
                return;
            case Button button:
                items.Add(new ScreenItem { Kind = "button", Name = name, Text = button.Text, Note = Disabled(!button.Enabled), Target = button, Owner = row });
                return;
            // A label gets a name only when it takes clicks, since only then can the name be used
            // to touch it.
            case TextView text:
                if (!string.IsNullOrEmpty(text.Text))
                    items.Add(new ScreenItem { Kind = "label", Name = text.HasOnClickListeners() ? name : null, Text = text.Text, Target = text, Owner = row });
                // An empty text that takes a touch shows its hint, as a field does.
                else if (!string.IsNullOrEmpty(text.Hint) && text.HasOnClickListeners())
                    items.Add(new ScreenItem { Kind = "label", Name = name, Hint = text.Hint, Target = text, Owner = row });
                return;
            case ImageView image:
                // An image is listed, as a button, only when it takes clicks and has an id name;
                // otherwise it produces nothing.
                if (image.HasOnClickListeners() && name != null)
                    items.Add(new ScreenItem { Kind = "button", Name = name, Note = Disabled(!image.Enabled), Target = image, Owner = row });
                return;
            case Spinner spinner:
                // Takes the text of the selected row's view; a SelectedItemPosition of -1 (nothing
                // selected) gives "".
                items.Add(new ScreenItem { Kind = "spinner", Name = name, Text = spinner.SelectedItemPosition >= 0 ? RowText(spinner, spinner.SelectedItemPosition) : "", Target = spinner, Owner = row });
                return;
            case AdapterView list:
                // Reads the rows through the adapter, not the list's current child views, and does
                // not descend into the list's children.
                ReadAdapterRows(list, items);
                return;
            case AndroidX.RecyclerView.Widget.RecyclerView recycler:
                ReadRecyclerRows(recycler, items);
                return;
            case Google.Android.Material.Tabs.TabLayout tabs:
                // GetTabAt returns null past the last tab, which ends the loop.
                for (int i = 0; tabs.GetTabAt(i) != null; i++)
                    items.Add(new ScreenItem { Kind = "tab", Text = tabs.GetTabAt(i).Text, Target = tabs.GetTabAt(i) });
                return;
            case Google.Android.Material.Navigation.NavigationView navigation:
                AddMenuItems(navigation.Menu, "drawer", navigation, items);
                break;
        }
        // Passes row down, so parts nested inside a row's layout still name that row as their
        // owner.
        if (view is ViewGroup group)
            for (int i = 0; i < group.ChildCount; i++)
                ReadView(group.GetChildAt(i), items, row);
    }

    /// <summary>
    /// Returns null when the view is enabled, so ToString adds no note for it.
    /// </summary>
    static string Disabled(bool disabled)
    {
        return disabled ? "disabled" : null;
    }

    /// <summary>The view an adapter makes for a row, kept and handed back as the row's recycled view, as a list does.</summary>
    public View RowView(AdapterView list, int position)
    {
        // Passes the view stored for this position as convertView, as a list recycles views; the
        // adapter may return it rebound or a new one, and whichever it returns is stored for the
        // next call.
        var adapter = AdapterOf(list);
        var views = rowViews.GetOrCreateValue(adapter);
        views.TryGetValue(position, out var recycled);
        var view = adapter.GetView(position, recycled, list);
        views[position] = view;
        return view;
    }

    public static IAdapter AdapterOf(AdapterView list)
    {
        switch (list)
        {
            // AbsListView covers ListView and GridView, and AbsSpinner covers Spinner; any other
            // AdapterView gives null.
            case AbsListView absList:
                return absList.Adapter;
            case AbsSpinner spinner:
                return spinner.Adapter;
            default:
                return null;
        }
    }

    /// <summary>
    /// Joins the non-empty texts of the row's parts with spaces, for example labels "Paris" and "3"
    /// give "Paris 3".
    /// </summary>
    public string RowText(AdapterView list, int position)
    {
        var parts = new List<ScreenItem>();
        ReadView(RowView(list, position), parts, null);
        return string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p.Text)).Select(p => p.Text));
    }

    void ReadAdapterRows(AdapterView list, List<ScreenItem> items)
    {
        var adapter = AdapterOf(list);
        if (adapter == null)
            return;
        for (int i = 0; i < adapter.Count; i++)
        {
            if (i == MostRows)
            {
                items.Add(new ScreenItem { Kind = "row", Text = $"... {adapter.Count - i} more" });
                break;
            }
            var row = new RowOf { List = list, Index = i };
            var parts = new List<ScreenItem>();
            // A GetView that throws becomes a label part, so one bad row does not stop the rest of
            // the list.
            try
            {
                var view = RowView(list, i);
                row.Content = view;
                ReadView(view, parts, row);
            }
            catch (Exception e)
            {
                parts.Add(new ScreenItem { Kind = "label", Text = $"(GetView threw {e.GetType().Name}: {e.Message})" });
            }
            // The row's text is its parts' non-empty texts joined by spaces; Target is the RowOf,
            // so a touch on the row has its list, position and view.
            items.Add(new ScreenItem { Kind = "row", Text = string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p.Text)).Select(p => p.Text)), Target = row, Owner = list, Index = i, Parts = parts });
        }
    }

    // A recycler view's rows: a view holder made and bound once for each position, and again for all when
    // the number of items changes.
    void ReadRecyclerRows(AndroidX.RecyclerView.Widget.RecyclerView recycler, List<ScreenItem> items)
    {
        var adapter = recycler.GetAdapter();
        if (adapter == null)
            return;
        var holders = recyclerHolders.GetOrCreateValue(adapter);
        // For example, holders cached for 5 positions while the adapter now reports 6 means all
        // holders are dropped and every row is bound again.
        var count = adapter.ItemCount;
        // Bound again when the number of items or the data set changed.
        if (holders.Count != count || !recyclerBoundAt.TryGetValue(adapter, out var boundAt) || (int)boundAt != adapter.DataSetChanges)
            holders.Clear();
        // Records the current DataSetChanges after any clearing, so the next read compares against
        // this binding.
        recyclerBoundAt.AddOrUpdate(adapter, adapter.DataSetChanges);
        for (int i = 0; i < count; i++)
        {
            if (i == MostRows)
            {
                items.Add(new ScreenItem { Kind = "row", Text = $"... {count - i} more" });
                break;
            }
            var row = new RowOf { List = recycler, Index = i };
            var parts = new List<ScreenItem>();
            try
            {
                // Creates and binds a holder only for a position with none cached, so unchanged
                // rows keep their holder between reads.
                if (!holders.TryGetValue(i, out var holder))
                {
                    holder = adapter.OnCreateViewHolder(recycler, 0);
                    adapter.OnBindViewHolder(holder, i);
                    holders[i] = holder;
                }
                row.Content = holder.ItemView;
                ReadView(holder.ItemView, parts, row);
            }
            catch (Exception e)
            {
                // A throwing create or bind becomes a label part for that row only.
                parts.Add(new ScreenItem { Kind = "label", Text = $"(binding threw {e.GetType().Name}: {e.Message})" });
            }
            items.Add(new ScreenItem { Kind = "row", Text = string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p.Text)).Select(p => p.Text)), Target = row, Owner = recycler, Index = i, Parts = parts });
        }
    }

    // ---- Forms pages ----

    void ReadForms(Activity activity, List<ScreenItem> items)
    {
        // Walks the same containers as ShownPage, but notes x:Names at each level and lists a
        // TabbedPage's tabs along the way.
        var main = FormsApplication(activity)?.MainPage;
        var page = main?.Navigation.ModalStack.LastOrDefault() ?? main;
        while (page != null)
        {
            NoteNames(page);
            switch (page)
            {
                // Unlike ShownPage, a null current page is followed here, and it ends the walk
                // with nothing read beyond the tabs already listed.
                case Forms.NavigationPage navigation:
                    page = navigation.CurrentPage;
                    continue;
                case Forms.TabbedPage tabbed:
                    foreach (var child in tabbed.Children)
                        items.Add(new ScreenItem { Kind = "tab", Text = child.Title, Note = child == tabbed.CurrentPage ? "shown" : null, Target = child, Owner = tabbed });
                    page = tabbed.CurrentPage;
                    continue;
                case Forms.CarouselPage carousel:
                    page = carousel.CurrentPage;
                    continue;
                case Forms.FlyoutPage flyout:
                    page = flyout.IsPresented ? flyout.Flyout : flyout.Detail;
                    continue;
            }
            // A page that is not one of these containers is the content page to read.
            break;
        }
        if (page == null)
            return;
        if (!string.IsNullOrEmpty(page.Title))
            items.Add(new ScreenItem { Kind = "title", Text = page.Title, Target = page });
        // Toolbar items can be named because NoteNames has already run on the page that holds
        // their fields.
        foreach (var tool in page.ToolbarItems)
            items.Add(new ScreenItem { Kind = "toolbar", Name = NameOf(tool), Text = tool.Text, Note = tool.IsEnabled ? null : "disabled", Target = tool });
        foreach (var child in Children(page))
            ReadElement(child, items, null);
    }

    static IEnumerable<Forms.Element> Children(Forms.Element element)
    {
        // Copies LogicalChildren to an array, so children added while reading (ReadItemsView adds
        // its views) cannot break an enumeration in progress.
        return ((Forms.IElementController)element).LogicalChildren.ToArray();
    }

    // The fields XamlG makes for the x:Name'd elements of a XAML page or view.
    void NoteNames(Forms.Element root)
    {
        // Collects, for the element's type and its base types up to the Forms assembly, the fields
        // typed BindableObject that carry GeneratedCodeAttribute; these lists are cached per type
        // under the lock.
        FieldInfo[] fields;
        lock (generatedFields)
        {
            var type = root.GetType();
            if (!generatedFields.TryGetValue(type, out fields))
            {
                var found = new List<FieldInfo>();
                for (var t = type; t != null && t.Assembly != typeof(Forms.Element).Assembly; t = t.BaseType)
                    found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly)
                        .Where(f => typeof(Forms.BindableObject).IsAssignableFrom(f.FieldType) && f.IsDefined(typeof(System.CodeDom.Compiler.GeneratedCodeAttribute))));
                generatedFields[type] = fields = found.ToArray();
            }
        }
        // A field that is null, for example before the page's XAML has loaded, is skipped; TryAdd
        // keeps the first name when two fields hold the same element.
        foreach (var field in fields)
            if (field.GetValue(root) is Forms.Element named)
                formsNames.TryAdd(named, field.Name);
    }

    /// <summary>
    /// Returns null for an element not held by an x:Name field of any page or view walked so far in
    /// this Read.
    /// </summary>
    public string NameOf(Forms.Element element)
    {
        return formsNames.TryGetValue(element, out var name) ? name : null;
    }

    void ReadElement(Forms.Element element, List<ScreenItem> items, RowOf row)
    {
        // An invisible element hides its whole subtree.
        if (element is Forms.VisualElement visual && !visual.IsVisible)
            return;
        // Runs on every element, so a XAML ContentView's own x:Names are known before its children
        // are read.
        NoteNames(element);
        var name = NameOf(element);
        var disabled = element is Forms.VisualElement v && !v.IsEnabled;
        switch (element)
        {
            case Forms.Label label:
                var text = LabelText(label);
                if (!string.IsNullOrEmpty(text))
                    items.Add(new ScreenItem { Kind = "label", Name = HasGestures(label) ? name : null, Text = text, Target = label, Owner = row });
                return;
            case Forms.SearchBar search:
                items.Add(new ScreenItem { Kind = "search", Name = name, Text = search.Text, Hint = search.Placeholder, Note = Disabled(disabled), Target = search, Owner = row });
                return;
            case Forms.Editor editor:
                items.Add(new ScreenItem { Kind = "editor", Name = name, Text = editor.Text, Hint = editor.Placeholder, Note = Disabled(disabled), Target = editor, Owner = row });
                return;
            case Forms.Entry entry:
                // A read-only entry is reported as disabled, since it cannot be typed into.
                items.Add(new ScreenItem { Kind = "entry", Name = name, Text = entry.Text, Hint = entry.Placeholder, Note = Disabled(disabled || entry.IsReadOnly), Target = entry, Owner = row });
                return;
            case Forms.Button button:
                items.Add(new ScreenItem { Kind = "button", Name = name, Text = button.Text, Note = Disabled(disabled), Target = button, Owner = row });
                return;
            case Forms.ImageButton imageButton:
                // Falls back to the file name of its picture when the button has no x:Name.
                items.Add(new ScreenItem { Kind = "button", Name = name ?? PictureName(imageButton.Source), Note = Disabled(disabled), Target = imageButton, Owner = row });
                return;
            case Forms.Picker picker:
                // An index of -1 or one outside the items gives "".
                items.Add(new ScreenItem { Kind = "picker", Name = name, Text = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : "", Hint = picker.Title, Note = Disabled(disabled), Target = picker, Owner = row });
                return;
            case Forms.DatePicker date:
                // Writes the date as year-month-day in the invariant culture, whatever the
                // device's language.
                items.Add(new ScreenItem { Kind = "date", Name = name, Text = date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Note = Disabled(disabled), Target = date, Owner = row });
                return;
            case Forms.TimePicker time:
                // Writes the time as two-digit hours and minutes, for example 14:30 gives "14:30".
                items.Add(new ScreenItem { Kind = "time", Name = name, Text = time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture), Note = Disabled(disabled), Target = time, Owner = row });
                return;
            case Forms.Switch toggle:
                items.Add(new ScreenItem { Kind = "switch", Name = name, Text = toggle.IsToggled ? "on" : "off", Note = Disabled(disabled), Target = toggle, Owner = row });
                return;
            case Forms.CheckBox check:
                items.Add(new ScreenItem { Kind = "checkbox", Name = name, Text = check.IsChecked ? "on" : "off", Note = Disabled(disabled), Target = check, Owner = row });
                return;
            case Forms.ListView list:
                ReadListView(list, items);
                return;
            case Forms.ItemsView itemsView:
                ReadItemsView(itemsView, items);
                return;
            case Forms.TableView table:
                ReadTableView(table, items);
                return;
            // An image outside a row, or one with no gestures of its own or on its layout, misses
            // this case and falls to the checks below, which find nothing to list for it.
            case Forms.Image image when row != null && (HasGestures(image) || image.Parent is Forms.Layout layout && HasGestures(layout)):
                // A row's picture that takes a touch, its own or its layout's (its delete or add icon): named by its picture's file, not shown in the row.
                items.Add(new ScreenItem { Kind = "button", Name = name ?? PictureName(image.Source), Target = image, Owner = row });
                return;
            case Forms.WebView web:
                // Only a URL source gives text; any other source is shown as "".
                items.Add(new ScreenItem { Kind = "web", Name = name, Text = (web.Source as Forms.UrlWebViewSource)?.Url ?? "", Target = web, Owner = row });
                return;
        }
        // Any other control with a bool or bool? IsChecked property is listed as a checkbox, and a
        // null value reads "none".
        var isChecked = element.GetType().GetProperty("IsChecked");
        if (isChecked != null && (isChecked.PropertyType == typeof(bool) || isChecked.PropertyType == typeof(bool?)))
        {
            var value = (bool?)isChecked.GetValue(element);
            items.Add(new ScreenItem { Kind = "checkbox", Name = name, Text = value == null ? "none" : value.Value ? "on" : "off", Note = Disabled(disabled), Target = element, Owner = row });
            return;
        }
        // Anything else is a layout or container: its children are read with the same row.
        foreach (var child in Children(element))
            ReadElement(child, items, row);
    }

    public static string LabelText(Forms.Label label)
    {
        // Formatted text takes precedence, and its spans are joined with no separator, for example
        // "Total: " and "12" give "Total: 12".
        return label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
    }

    // A picture that takes a touch and has no name is named by its picture's file.
    static string PictureName(Forms.ImageSource source)
    {
        // For example "icon_delete.png" gives "icon_delete"; a source that is not a file source
        // gives null.
        return System.IO.Path.GetFileNameWithoutExtension((source as Forms.FileImageSource)?.File);
    }

    static bool HasGestures(Forms.View view)
    {
        // A label also counts as touchable when any of its spans has a gesture recognizer.
        return view.GestureRecognizers.Count > 0 || (view is Forms.Label label && label.FormattedText != null && label.FormattedText.Spans.Any(s => s.GestureRecognizers.Count > 0));
    }

    void ReadListView(Forms.ListView list, List<ScreenItem> items)
    {
        // Header and footer are read as plain elements and not as rows.
        if (list.HeaderElement != null)
            ReadElement(list.HeaderElement, items, null);
        var templated = ((Forms.ITemplatedItemsView<Forms.Cell>)list).TemplatedItems;
        var count = 0;
        if (!list.IsGroupingEnabled)
        {
            var cells = (IReadOnlyList<Forms.Cell>)templated;
            // The cap counts rows across the whole list: with 70 cells, rows 0 to 59 are added,
            // the 61st test raises count to 61, and the "... more" row follows. With exactly 60
            // cells the loop ends on Count before testing the cap, so no "... more" row is added.
            for (int i = 0; i < cells.Count && count++ < MostRows; i++)
                items.Add(CellRow(cells[i], list, -1, i));
        }
        else
        {
            var groups = (IReadOnlyList<Forms.Cell>)templated;
            // Group headers are not counted against the cap, so the headers of groups after the
            // cap still appear.
            for (int g = 0; g < groups.Count; g++)
            {
                var group = templated.GetGroup(g);
                var header = group.HeaderContent;
                if (header != null)
                {
                    var headerRow = CellRow(header, list, g, -1);
                    // A header becomes a "group" item with no Target and an Index of -1, so it is
                    // not offered as a row to touch.
                    headerRow.Kind = "group";
                    headerRow.Target = null;
                    items.Add(headerRow);
                }
                var cells = (IReadOnlyList<Forms.Cell>)group;
                for (int i = 0; i < cells.Count && count++ < MostRows; i++)
                    items.Add(CellRow(cells[i], list, g, i));
            }
        }
        if (count > MostRows)
            items.Add(new ScreenItem { Kind = "row", Text = "... more" });
        if (list.FooterElement != null)
            ReadElement(list.FooterElement, items, null);
    }

    /// <summary>
    /// Builds the row's parts by cell type; cell types not matched here give a row with no parts.
    /// </summary>
    ScreenItem CellRow(Forms.Cell cell, object list, int group, int index)
    {
        var row = new RowOf { List = list, Index = index, Group = group, Content = cell };
        var parts = new List<ScreenItem>();
        switch (cell)
        {
            case Forms.TextCell text:
                // Text and Detail become two labels, so the row's text is both of them joined by a
                // space.
                parts.Add(new ScreenItem { Kind = "label", Text = text.Text, Target = cell, Owner = row });
                parts.Add(new ScreenItem { Kind = "label", Text = text.Detail, Target = cell, Owner = row });
                break;
            case Forms.SwitchCell toggle:
                // Text and state are combined, for example "Wi-Fi on".
                parts.Add(new ScreenItem { Kind = "switch", Text = toggle.Text + " " + (toggle.On ? "on" : "off"), Target = toggle, Owner = row });
                break;
            case Forms.EntryCell entry:
                // Label and value are combined, for example "Name abc".
                parts.Add(new ScreenItem { Kind = "entry", Text = entry.Label + " " + entry.Text, Target = entry, Owner = row });
                break;
            case Forms.ViewCell viewCell when viewCell.View != null:
                ReadElement(viewCell.View, parts, row);
                break;
        }
        return new ScreenItem
        {
            Kind = "row",
            Text = string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p.Text)).Select(p => p.Text)),
            Note = cell.IsEnabled ? null : "disabled",
            Target = row,
            Owner = list,
            Index = index,
            Group = group,
            Parts = parts,
        };
    }

    void ReadItemsView(Forms.ItemsView itemsView, List<ScreenItem> items)
    {
        // Reads the whole source into a list; a null ItemsSource counts as empty.
        var source = itemsView.ItemsSource?.Cast<object>().ToList() ?? new List<object>();
        if (source.Count == 0)
        {
            // A View empty view is read as elements, any other non-null object is shown through
            // its ToString, and null shows nothing.
            if (itemsView.EmptyView is Forms.View emptyView)
            {
                // The list's renderer makes its empty view a logical child of the list, bound as the list is.
                if (emptyView.Parent == null)
                    itemsView.AddLogicalChild(emptyView);
                ReadElement(emptyView, items, null);
            }
            else if (itemsView.EmptyView != null)
                items.Add(new ScreenItem { Kind = "label", Text = itemsView.EmptyView.ToString() });
            return;
        }
        // Views are keyed by item with the item's own Equals, so items that compare equal share
        // one view.
        var views = itemViews.GetOrCreateValue(itemsView);
        for (int i = 0; i < source.Count; i++)
        {
            if (i == MostRows)
            {
                items.Add(new ScreenItem { Kind = "row", Text = $"... {source.Count - i} more" });
                break;
            }
            var item = source[i];
            var row = new RowOf { List = itemsView, Index = i, Content = item };
            var parts = new List<ScreenItem>();
            // A DataTemplateSelector picks a template for each item; a plain DataTemplate serves
            // all items.
            var template = itemsView.ItemTemplate is Forms.DataTemplateSelector selector ? selector.SelectTemplate(item, itemsView) : itemsView.ItemTemplate;
            if (template == null)
                parts.Add(new ScreenItem { Kind = "label", Text = item?.ToString(), Owner = row });
            else
            {
                // The view the list makes for the item (once), bound to it, as the list's renderer does.
                if (item == null || !views.TryGetValue(item, out var view))
                {
                    view = template.CreateContent() as Forms.View;
                    if (view != null)
                    {
                        view.BindingContext = item;
                        // Made a logical child of the list, so the view has a parent inside the
                        // page as the renderer's views do.
                        itemsView.AddLogicalChild(view);
                        if (item != null)
                            views[item] = view;
                    }
                }
                if (view != null)
                    ReadElement(view, parts, row);
            }
            items.Add(new ScreenItem { Kind = "row", Text = string.Join(" ", parts.Where(p => !string.IsNullOrEmpty(p.Text)).Select(p => p.Text)), Target = row, Owner = itemsView, Index = i, Parts = parts });
        }
    }

    void ReadTableView(Forms.TableView table, List<ScreenItem> items)
    {
        // A null root gives nothing; otherwise each section's title becomes a "group" item, and
        // its cells become rows whose Group is the section index.
        var root = table.Root;
        if (root == null)
            return;
        for (int s = 0; s < root.Count; s++)
        {
            var section = root[s];
            if (!string.IsNullOrEmpty(section.Title))
                items.Add(new ScreenItem { Kind = "group", Text = section.Title });
            for (int i = 0; i < section.Count; i++)
                items.Add(CellRow(section[i], table, s, i));
        }
    }
}
