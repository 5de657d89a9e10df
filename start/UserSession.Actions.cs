// A user's actions on the screen in front, done as Android delivers them: a touch reaches the view or
// element under it (a Forms button's click, a label's tap gesture, a list row's tap, an Android view's
// click listener, a list's item click, a menu or drawer item), typing sets a field's text, a pick chooses
// an item. Each returns null when done, else why it could not be done.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Forms = Xamarin.Forms;

public sealed partial class UserSession
{
    /// <summary>
    /// The action strings of the requests that a given file can answer. IsFileRequest uses them to
    /// tell such requests apart from other outside requests.
    /// </summary>
    const string ActionPick = "android.intent.action.PICK";
    const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
    const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
    /// <summary>
    /// The extra under which a capture request carries the Uri the picture must be written to.
    /// GiveFile reads it only for IMAGE_CAPTURE requests.
    /// </summary>
    const string ExtraOutput = "output";

    /// <summary>What a name reaches on the screen: the thing, the item showing it, and the list row it is in.</summary>
    sealed class Hit
    {
        /// <summary>
        /// Where the action goes. This is usually Item.Target, but for a tappable span of a label
        /// it is the span while Item stays the label.
        /// </summary>
        public object Target;
        public ScreenItem Item;
        /// <summary>
        /// The row the thing is in, taken from the item's owner or from the row item whose parts
        /// hold it. When nothing nearer takes the touch, TapForms and TapAndroid fall back to
        /// tapping this row.
        /// </summary>
        public RowOf Row;
        /// <summary>
        /// The name as asked, with any #N suffix already stripped by Find, so refusals quote the
        /// plain name.
        /// </summary>
        public string Name;
    }

    /// <summary>
    /// Finds what the name reaches, then dispatches on its type. Order matters: ToolbarItem, Page
    /// and Span are Forms elements too, so their cases must stay above the Element case or they
    /// would fall into TapForms.
    /// </summary>
    string Tap(string name)
    {
        var activity = ActivityHost.Current;
        if (activity == null)
            return "no screen";
        var hit = Find(activity, name, out var refusal);
        if (hit == null)
            return refusal;
        switch (hit.Target)
        {
            case RowOf row:
                return TapRow(row, hit);
            // A menu item shown in a navigation drawer is selected through the drawer rather than
            // as an options item.
            case IMenuItem menuItem when hit.Item?.Owner is Google.Android.Material.Navigation.NavigationView navigation:
                navigation.PerformItemSelected(menuItem);
                return null;
            case IMenuItem menuItem:
                // The activity gets the item first. If it does not handle it, each visible
                // fragment that has an options menu is tried until one handles it. The result is
                // null even when nobody handles it.
                if (!activity.OnOptionsItemSelected(menuItem) && activity is AndroidX.Fragment.App.FragmentActivity fragments)
                    foreach (var fragment in fragments.SupportFragmentManager.Fragments.Where(f => f.HasOptionsMenu && f.IsVisible))
                        if (fragment.OnOptionsItemSelected(menuItem))
                            break;
                return null;
            case Google.Android.Material.Tabs.TabLayout.Tab tab:
                tab.Select();
                return null;
            case Forms.ToolbarItem tool:
                if (!tool.IsEnabled)
                    return $"{hit.Name} is disabled";
                ((Forms.IMenuItemController)tool).Activate();
                return null;
            // A page reached as a tab of a tabbed page is made current. A page anywhere else falls
            // through to TapForms.
            case Forms.Page page when hit.Item?.Owner is Forms.TabbedPage tabbed:
                tabbed.CurrentPage = page;
                return null;
            case Forms.Span span:
                // For a span hit, Item.Target is the label the span belongs to, so the label is
                // the view passed to the span's gestures.
                return TapGestures(span.GestureRecognizers, hit.Item.Target as Forms.View) ? null : $"nothing happens: {hit.Name} takes no touch";
            case Forms.Element element:
                return TapForms(element, hit);
            case View view:
                return TapAndroid(view, hit);
            default:
                return $"nothing happens: {hit.Name} takes no touch";
        }
    }

    /// <summary>A long press on a list's row.</summary>
    string Hold(string name)
    {
        var activity = ActivityHost.Current;
        if (activity == null)
            return "no screen";
        var hit = Find(activity, name, out var refusal);
        if (hit == null)
            return refusal;
        // A name may reach the row itself or a part shown inside it; either way the long press
        // goes to the row.
        var row = hit.Target as RowOf ?? hit.Row;
        if (row?.List is AdapterView list)
        {
            // The position counts the ListView's header views, as Android's own does; for example,
            // with 2 headers, row index 3 is position 5.
            var position = row.Index + ((list as ListView)?.HeaderViewsCount ?? 0);
            // The id comes from the adapter's GetItemId, or is the row index when there is no
            // adapter. PerformItemLongClick is false when the list has no long-click listener.
            return list.PerformItemLongClick(row.Content as View, position, ScreenReader.AdapterOf(list)?.GetItemId(row.Index) ?? row.Index) ? null : $"nothing happens: the list of {name} takes no long press";
        }
        return $"nothing happens: {name} takes no long press";
    }

    string TapForms(Forms.Element element, Hit hit)
    {
        // A disabled element refuses every touch before any of the cases below is tried.
        if (element is Forms.VisualElement visual && !visual.IsEnabled)
            return $"{hit.Name} is disabled";
        switch (element)
        {
            case Forms.Button button:
                // Pressed, released, then clicked, in the order a real touch raises them.
                button.SendPressed();
                button.SendReleased();
                button.SendClicked();
                return null;
            case Forms.ImageButton imageButton:
                imageButton.SendPressed();
                imageButton.SendReleased();
                imageButton.SendClicked();
                return null;
            // A touch on a text field only focuses it; typing is done by Type.
            case Forms.InputView input:
                Focus(input);
                return null;
            case Forms.Switch toggle:
                toggle.IsToggled = !toggle.IsToggled;
                return null;
            case Forms.CheckBox check:
                check.IsChecked = !check.IsChecked;
                return null;
            // Pickers need a choice, so a bare touch is refused and the caller is pointed to pick.
            case Forms.Picker _:
            case Forms.DatePicker _:
            case Forms.TimePicker _:
                return $"{hit.Name} opens a picker: pick {hit.Name} ITEM";
        }
        // Any other element with a writable bool or bool? IsChecked is toggled by reflection. A
        // null (unset) value counts as false, so it becomes true.
        var isChecked = element.GetType().GetProperty("IsChecked");
        if (isChecked != null && isChecked.CanWrite && (isChecked.PropertyType == typeof(bool) || isChecked.PropertyType == typeof(bool?)))
        {
            isChecked.SetValue(element, !((bool?)isChecked.GetValue(element) ?? false));
            return null;
        }
        // The touch goes to the nearest view, itself or around it, that has a tap gesture, up to its list row.
        for (var e = element; e != null && !(e is Forms.Page) && !(e is Forms.Cell) && !(e is Forms.ItemsView) && !(e is Forms.ListView); e = e.Parent)
            if (e is Forms.View view && TapGestures(view.GestureRecognizers, view))
                return null;
        // The gesture search above stops at a page, cell, items view or list view, so a gesture on
        // a view around the list is never reached from inside a row; the row tap is used instead.
        return hit.Row != null ? TapRow(hit.Row, hit) : $"nothing happens: {hit.Name} takes no touch";
    }

    static bool TapGestures(IList<Forms.IGestureRecognizer> gestures, Forms.View view)
    {
        // Only single-tap and single-click recognizers fire; a recognizer needing two taps is left
        // alone. All matching ones fire, taps before clicks.
        var taps = gestures.OfType<Forms.TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired <= 1).ToList();
        var clicks = gestures.OfType<Forms.ClickGestureRecognizer>().Where(c => c.NumberOfClicksRequired <= 1).ToList();
        foreach (var tap in taps)
            tap.SendTapped(view);
        foreach (var click in clicks)
            click.SendClicked(view, Forms.ButtonsMask.Primary);
        // True when at least one recognizer fired, which callers take as the touch having been
        // handled.
        return taps.Count + clicks.Count > 0;
    }

    string TapAndroid(View view, Hit hit)
    {
        // A disabled view refuses every touch, like a disabled Forms element.
        if (!view.Enabled)
            return $"{hit.Name} is disabled";
        switch (view)
        {
            // As Android's: the first touch on a field gives it the focus; a touch on the field that has it clicks it.
            case EditText edit when !ReferenceEquals(focused, edit) || !edit.HasOnClickListeners():
                // Reached on the first touch, or when the field has no click listener. A focused
                // field with a click listener skips this case, and the parent walk below clicks
                // it.
                Focus(edit);
                return null;
            case CompoundButton check:
                // A compound button toggles, then its click listener runs.
                check.Checked = !check.Checked;
                check.PerformClick();
                return null;
            case Spinner _:
                return $"{hit.Name} opens a list: pick {hit.Name} ITEM";
            case AndroidX.SwipeRefreshLayout.Widget.SwipeRefreshLayout pull:
                // A pull to refresh.
                pull.PerformPull();
                return null;
        }
        // The touch goes to the nearest view, itself or around it, that takes clicks, up to its list row.
        for (var v = view; v != null; v = v.Parent as View)
            if (v.HasOnClickListeners())
            {
                // The walk goes up while the parent is a View, so it ends at the view hierarchy's
                // root. The first view with a click listener gets the click.
                v.PerformClick();
                return null;
            }
        // With nothing clickable up the chain, a view inside a list row taps the row.
        return hit.Row != null ? TapRow(hit.Row, hit) : $"nothing happens: {hit.Name} takes no touch";
    }

    string TapRow(RowOf row, Hit hit)
    {
        switch (row.List)
        {
            case Forms.ListView list:
                // In a Forms ListView the row's content is its cell. A disabled cell refuses the
                // tap.
                var cell = (Forms.Cell)row.Content;
                if (!cell.IsEnabled)
                    return $"the row {hit.Name} is disabled";
                // A grouped list is told the group as well as the index within it.
                if (list.IsGroupingEnabled)
                    list.NotifyRowTapped(row.Group, row.Index, cell);
                else
                    list.NotifyRowTapped(row.Index, cell);
                return null;
            case Forms.TableView _:
                // The table's row tap is the cell's own OnTapped.
                typeof(Forms.Cell).GetMethod("OnTapped", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(row.Content, null);
                // The OnTapped call is made by reflection because it is not reachable from here
                // otherwise. Its return is ignored.
                return null;
            case Forms.SelectableItemsView selectable:
                // Single selection replaces the selected item. Multiple selection toggles the
                // row's membership: Remove is false when the row was not selected, and then it is
                // added. Any other mode falls to the refusal below.
                switch (selectable.SelectionMode)
                {
                    case Forms.SelectionMode.Single:
                        selectable.SelectedItem = row.Content;
                        return null;
                    case Forms.SelectionMode.Multiple:
                        if (!selectable.SelectedItems.Remove(row.Content))
                            selectable.SelectedItems.Add(row.Content);
                        return null;
                }
                return $"nothing happens: the list of {hit.Name} selects nothing";
            case AndroidX.RecyclerView.Widget.RecyclerView _:
                // A recycler view has no item click of its own: the touch goes to the row's view.
                var rowView = row.Content as View;
                if (rowView != null && rowView.HasOnClickListeners())
                {
                    rowView.PerformClick();
                    return null;
                }
                return $"nothing happens: {hit.Name} takes no touch";
            case AdapterView adapterView:
                var adapter = ScreenReader.AdapterOf(adapterView);
                // A list's item click counts its header views in the position, as Android's does.
                var position = row.Index + ((adapterView as ListView)?.HeaderViewsCount ?? 0);
                // PerformItemClick is false when the list has no item click listener, which gives
                // the refusal.
                return adapterView.PerformItemClick(row.Content as View, position, adapter?.GetItemId(row.Index) ?? row.Index) ? null : $"nothing happens: the list of {hit.Name} takes no item click";
            default:
                return $"nothing happens: {hit.Name} takes no touch";
        }
    }

    string Type(string name, string text)
    {
        var activity = ActivityHost.Current;
        if (activity == null)
            return "no screen";
        // field: true lets a label's text name the unnamed input that follows it.
        var hit = Find(activity, name, out var refusal, field: true);
        if (hit == null)
            return refusal;
        switch (hit.Target)
        {
            case Forms.InputView input:
                // Disabled is reported before read-only: a field that is both reads as disabled.
                if (!input.IsEnabled || input.IsReadOnly)
                    return $"{hit.Name} is {(input.IsEnabled ? "read-only" : "disabled")}";
                // Focus comes first, so the field focused before loses focus before the text
                // changes.
                Focus(input);
                input.Text = text;
                return null;
            case EditText edit:
                if (!edit.Enabled)
                    return $"{hit.Name} is disabled";
                Focus(edit);
                edit.Text = text;
                return null;
            // Only an element whose renderer, exported by the app, has an EditText as its control
            // takes typing this way. Any other element is refused below.
            case Forms.VisualElement element when RenderedControl(activity, element) is EditText field:
                // An element the app's own renderer shows as a text field (an auto-complete picker): typing goes there.
                if (!element.IsEnabled)
                    return $"{hit.Name} is disabled";
                Focus(field);
                field.Text = text;
                return null;
            default:
                return $"{hit.Name} is not a field to type in";
        }
    }

    /// <summary>
    /// Each element's control, made once. The table holds the element weakly, so an entry goes away
    /// with its element.
    /// </summary>
    static readonly System.Runtime.CompilerServices.ConditionalWeakTable<Forms.VisualElement, View> renderedControls = new();

    /// <summary>
    /// The native control of the renderer the app exports for this element, made and given the element the first
    /// time, as Android's platform does when it shows the element; null when the app exports none for it.
    /// </summary>
    static View RenderedControl(Activity activity, Forms.VisualElement element)
    {
        // A stored control is reused, so the renderer is made and given the element only once per
        // element.
        if (renderedControls.TryGetValue(element, out var control))
            return control;
        var rendererType = Forms.Internals.Registrar.Registered.GetHandlerType(element.GetType());
        // Only renderers from the activity's own assembly are made here; an element whose handler
        // is registered elsewhere gets null.
        if (rendererType == null || rendererType.Assembly != activity.GetType().Assembly)
            return null;
        // The renderer must have a constructor taking a Context. SetElement and Control are looked
        // up by name on its type.
        var renderer = Activator.CreateInstance(rendererType, (Context)activity);
        rendererType.GetMethod("SetElement").Invoke(renderer, new object[] { element });
        control = rendererType.GetProperty("Control").GetValue(renderer) as View;
        // A null Control is stored too, so later calls return null without making another
        // renderer.
        renderedControls.Add(element, control);
        return control;
    }

    /// <summary>
    /// Sets a choice on a picker, list, switch or check box, checking the choice's form first.
    /// Nothing changes when the text does not fit.
    /// </summary>
    string Pick(string name, string choice)
    {
        var activity = ActivityHost.Current;
        if (activity == null)
            return "no screen";
        var hit = Find(activity, name, out var refusal, field: true);
        if (hit == null)
            return refusal;
        // The enabled check covers both Forms elements and Android views before any case runs.
        if ((hit.Target is Forms.VisualElement visual && !visual.IsEnabled) || (hit.Target is View view && !view.Enabled))
            return $"{hit.Name} is disabled";
        switch (hit.Target)
        {
            case Forms.Picker picker:
                {
                    var index = IndexOf(picker.Items, choice);
                    // A choice not among the items is refused with up to 20 of them listed (see
                    // Some).
                    if (index < 0)
                        return $"no item \"{choice}\" in {hit.Name}: {Some(picker.Items)}";
                    // The picker's dialog opens (focus), the item is chosen, the dialog closes.
                    SetFocus(picker, true);
                    // SetFocus is used rather than Focus, so the remembered focused field stays as
                    // it was.
                    picker.SelectedIndex = index;
                    SetFocus(picker, false);
                    return null;
                }
            case Forms.DatePicker datePicker:
                {
                    if (!TryDate(choice, out var date))
                        return $"not a date: \"{choice}\" (yyyy-MM-dd)";
                    SetFocus(datePicker, true);
                    datePicker.Date = date;
                    SetFocus(datePicker, false);
                    return null;
                }
            case Forms.TimePicker timePicker:
                {
                    // Hours may have one or two digits and minutes two, e.g. 9:05 or 14:30.
                    // Parsing uses the invariant culture.
                    if (!TimeSpan.TryParseExact(choice, @"h\:mm", CultureInfo.InvariantCulture, out var time))
                        return $"not a time: \"{choice}\" (HH:mm)";
                    SetFocus(timePicker, true);
                    timePicker.Time = time;
                    SetFocus(timePicker, false);
                    return null;
                }
            case Forms.Switch toggle:
                {
                    if (!TryOnOff(choice, out var on))
                        return $"{hit.Name} is on or off, not \"{choice}\"";
                    toggle.IsToggled = on;
                    return null;
                }
            case Forms.CheckBox check:
                {
                    if (!TryOnOff(choice, out var on))
                        return $"{hit.Name} is on or off, not \"{choice}\"";
                    check.IsChecked = on;
                    return null;
                }
            case CompoundButton compound:
                {
                    if (!TryOnOff(choice, out var on))
                        return $"{hit.Name} is on or off, not \"{choice}\"";
                    compound.Checked = on;
                    return null;
                }
            case Android.Widget.DatePicker androidDate:
                {
                    if (!TryDate(choice, out var date))
                        return $"not a date: \"{choice}\" (yyyy-MM-dd)";
                    // Android's DatePicker counts months from 0, so month 3 is passed as 2.
                    androidDate.UpdateDate(date.Year, date.Month - 1, date.Day);
                    return null;
                }
            case AdapterView list:
                {
                    var adapter = ScreenReader.AdapterOf(list);
                    // Row texts are read through the adapter. With no adapter the count is 0,
                    // every choice is refused, and the list shows as (none).
                    var rows = Enumerable.Range(0, adapter?.Count ?? 0).Select(i => reader.RowText(list, i)).ToList();
                    var index = IndexOf(rows, choice);
                    // Matching is the same trimmed, case-insensitive match that Forms pickers use.
                    if (index < 0)
                        return $"no item \"{choice}\" in {hit.Name}: {Some(rows)}";
                    // A spinner is touched (down, up) to open its list before the item is chosen.
                    if (list is Spinner)
                        foreach (var action in new[] { MotionEventActions.Down, MotionEventActions.Up })
                            list.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, 0, 0, 0));
                    // SetSelection takes the adapter index itself, with no header offset, unlike
                    // the item click in TapRow.
                    list.SetSelection(index);
                    return null;
                }
            // Any other Forms element with a writable IsChecked. Unlike TapForms, the property
            // type is not checked here.
            case Forms.Element element when element.GetType().GetProperty("IsChecked") is var isChecked && isChecked != null && isChecked.CanWrite:
                {
                    // Only a bool? property accepts "none", which clears it to null. For a plain
                    // bool, "none" fails TryOnOff and is refused.
                    if (isChecked.PropertyType == typeof(bool?) && choice.Equals("none", StringComparison.OrdinalIgnoreCase))
                        isChecked.SetValue(element, null);
                    else if (TryOnOff(choice, out var on))
                        isChecked.SetValue(element, on);
                    else
                        return $"{hit.Name} is on or off, not \"{choice}\"";
                    return null;
                }
            default:
                return $"{hit.Name} is not a picker, list, switch or check box";
        }
    }

    /// <summary>
    /// Returns the index of the first item equal to the choice, ignoring surrounding spaces and
    /// case; for example, " Paris " matches "paris". Null items never match. The result is -1 when
    /// nothing matches.
    /// </summary>
    static int IndexOf(IList<string> items, string choice)
    {
        for (int i = 0; i < items.Count; i++)
            if (string.Equals(items[i]?.Trim(), choice.Trim(), StringComparison.OrdinalIgnoreCase))
                return i;
        return -1;
    }

    static string Some(IList<string> items)
    {
        // Lists at most 20 items: with 25 items it gives the first 20, then ", ... (25)". An empty
        // list gives (none).
        return items.Count == 0 ? "(none)" : string.Join(", ", items.Take(20)) + (items.Count > 20 ? $", ... ({items.Count})" : "");
    }

    static bool TryDate(string text, out DateTime date)
    {
        // Year-first with dashes, or day-first with slashes, with or without leading zeros, all in
        // the invariant culture. Other forms fail.
        return DateTime.TryParseExact(text, new[] { "yyyy-MM-dd", "dd/MM/yyyy", "d/M/yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
    }

    static bool TryOnOff(string text, out bool on)
    {
        // The words are compared after trimming and lowering, so " ON " counts as on.
        switch (text.Trim().ToLowerInvariant())
        {
            case "on":
            case "true":
            case "yes":
            case "checked":
                on = true;
                return true;
            case "off":
            case "false":
            case "no":
            case "unchecked":
                on = false;
                return true;
        }
        // On failure on is still set, as an out parameter requires; callers ignore it then.
        on = false;
        return false;
    }

    // ---- focus: typing into a field or touching it focuses it; the field focused before loses focus ----

    void Focus(object target)
    {
        // The remembered focus belongs to one screen. After the screen changes it is forgotten, so
        // the new target is focused without unfocusing a field that is no longer shown.
        var screen = ScreenReader.Header(ActivityHost.Current);
        if (focusedOn != screen)
            focused = null;
        // Focusing the field that already has focus changes nothing and raises no focus events.
        if (ReferenceEquals(focused, target))
            return;
        var before = focused;
        focused = target;
        focusedOn = screen;
        // The old field loses focus before the new one gains it, the order Android gives. A null
        // before is ignored by SetFocus.
        SetFocus(before, false);
        SetFocus(target, true);
    }

    static void SetFocus(object target, bool on)
    {
        switch (target)
        {
            // Only Forms visual elements and Android views take focus; any other target is
            // ignored.
            case Forms.VisualElement visual:
                // What a renderer reports when the native view gains or loses focus (Focused / Unfocused).
                ((Forms.IElementController)visual).SetValueFromRenderer(Forms.VisualElement.IsFocusedPropertyKey, on);
                break;
            case View view:
                if (on)
                    view.RequestFocus();
                else
                    view.ClearFocus();
                break;
        }
    }

    // ---- the back button, dialogs, other apps, pushes ----

    string Back()
    {
        // Another app in front (a picker, the camera): back returns to the app without a result.
        var outside = ActivityHost.OutsideRequests.LastOrDefault();
        if (outside != null)
        {
            // The newest outside request is answered as cancelled. The app's own back handling
            // does not run while another app is in front.
            ActivityHost.ReturnResult(outside, Result.Canceled, null);
            return null;
        }
        var activity = ActivityHost.Current;
        if (activity == null)
            return "no screen";
        // With no outside request, the front activity handles back as if the hardware button were
        // pressed.
        activity.OnBackPressed();
        return null;
    }

    static string Answer(string text)
    {
        // Only one question waits at a time. The answer must match one of its buttons or items,
        // else the pending question is quoted.
        var pending = HostScreen.Pending;
        if (pending == null)
            return "nothing waits for an answer";
        return HostScreen.Answer(text) ? null : $"no button or item \"{text}\" in: {pending}";
    }

    static bool IsFileRequest(Intent intent)
    {
        // The requests a file can answer: get content, pick, open document and image capture.
        return intent.Action == Intent.ActionGetContent || intent.Action == ActionPick || intent.Action == ActionOpenDocument || intent.Action == ActionImageCapture;
    }

    // The file a picker hands back: its Uri as the result's data, or for a capture, the file written where
    // the request's EXTRA_OUTPUT points.
    string GiveFile(string path)
    {
        // A relative path is made full against the process's current directory.
        var file = Path.GetFullPath(path);
        if (!File.Exists(file))
            return $"no file {file}";
        // The newest file request is the one answered; older ones keep waiting.
        var request = ActivityHost.OutsideRequests.LastOrDefault(r => IsFileRequest(r.Target));
        if (request == null)
            return "nothing asks for a picture or a document";
        var target = request.Target;
        var output = target.Action == ActionImageCapture ? target.GetParcelableExtra(ExtraOutput) as Android.Net.Uri : null;
        // A capture request with an output Uri gets the picture copied there, overwriting any file
        // already there, and a result with no data. Every other file request gets the file's Uri
        // as the result's data.
        if (output?.Path != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(output.Path));
            File.Copy(file, output.Path, overwrite: true);
            ActivityHost.ReturnResult(request, Result.Ok, null);
        }
        else
            ActivityHost.ReturnResult(request, Result.Ok, new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file))));
        return null;
    }

    // Another app shares a picture: a SEND intent to the activity whose intent filter takes it.
    string Share(string path)
    {
        // The file must exist before an activity is sought.
        var file = Path.GetFullPath(path);
        if (!File.Exists(file))
            return $"no file {file}";
        // ActivityFor finds the app's activity whose intent filter takes a SEND of images; without
        // one, nothing is shared.
        var activity = ActivityFor(Intent.ActionSend, mimeType: "image/*");
        if (activity == null)
            return "no screen of the app takes a shared picture";
        var intent = new Intent(Intent.ActionSend) { Component = activity };
        intent.SetType("image/*");
        intent.AddCategory(Intent.CategoryDefault);
        // NewTask starts the activity from outside an activity context; GrantReadUriPermission
        // lets it read the stream.
        intent.AddFlags(ActivityFlags.NewTask | ActivityFlags.GrantReadUriPermission);
        intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.FromFile(new Java.IO.File(file)));
        // The launch is recorded as started here, and it counts as a screen reached.
        launchedHere = ActivityHost.Launch(intent);
        ScreensReached++;
        return null;
    }

    static string Push(string rest)
    {
        var data = new Dictionary<string, string>();
        // Each word must be KEY=VALUE.
        foreach (var word in Words(rest))
        {
            var equals = word.IndexOf('=');
            // A word with no '=' or with nothing before it is refused, and nothing is pushed.
            if (equals <= 0)
                return $"push takes KEY=VALUE pairs, not \"{word}\"";
            // The value runs past the first '=', so a=b=c gives key a and value b=c. A repeated
            // key keeps its last value.
            data[word.Substring(0, equals)] = word.Substring(equals + 1);
        }
        if (data.Count == 0)
            return "push what? (push KEY=VALUE ...)";
        // The server pushes through the notification hub, which reaches only the devices registered there.
        var token = Firebase.Messaging.FirebaseMessaging.Instance.GetToken().Result?.ToString();
        // The token is awaited synchronously. A null token or one with no hub registration is
        // refused before delivery.
        if (token == null || !WindowsAzure.Messaging.NotificationHub.Registrations.ContainsKey(token))
            return "the push does not reach the device: the notification hub holds no registration of its token";
        Firebase.Messaging.FirebaseMessagingHost.Deliver(data);
        return null;
    }

    // ---- finding what a name reaches ----

    // By name (an item's x:Name or view id name, then the page's name scope or the activity's views by id),
    // else by the text it shows (a list row, or a text in one).
    /// <summary>With field, a label's text names the field that follows it (an unnamed field under its label).</summary>
    Hit Find(Activity activity, string name, out string refusal, bool field = false)
    {
        // Looks up in order: an item's exact name, its name ignoring case, the page's name scope
        // or a view id, then shown text or placeholder. The first stage that finds something wins.
        refusal = null;
        // One read of the screen, menus included, serves every stage below.
        var items = reader.Read(activity, withMenu: true);
        // NAME#N: the Nth thing of that name (list rows repeat their parts' names), else the first.
        var hash = name.LastIndexOf('#');
        // For example, "Save#2" looks for the second Save. "#2", "Save#0" or "Save#x" keep the
        // whole text as the name and N as 1.
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var nth) && nth > 0)
            name = name.Substring(0, hash);
        else
            nth = 1;
        // Each item is followed by its parts, paired with the row item they belong to, so parts of
        // a row are found right after it.
        var flat = new List<(ScreenItem Item, ScreenItem Row)>();
        foreach (var item in items)
        {
            flat.Add((item, null));
            if (item.Parts != null)
                flat.AddRange(item.Parts.Select(p => (p, item)));
        }
        // The local function captures name after the #N suffix has been stripped.
        Hit HitOf((ScreenItem Item, ScreenItem Row) found, object target = null) => new Hit
        {
            Target = target ?? found.Item.Target,
            Item = found.Item,
            Row = found.Item.Owner as RowOf ?? found.Row?.Target as RowOf,
            Name = name,
        };

        // Only items with a target count. The N-th exact match is tried first, and only if there
        // is none the N-th match ignoring case; the default tuple's null Item means no match.
        var named = flat.Where(f => f.Item.Name == name && f.Item.Target != null).Skip(nth - 1).FirstOrDefault();
        if (named.Item == null)
            named = flat.Where(f => string.Equals(f.Item.Name, name, StringComparison.OrdinalIgnoreCase) && f.Item.Target != null).Skip(nth - 1).FirstOrDefault();
        if (named.Item != null)
            return HitOf(named);

        object byName = null;
        // Walks up from the shown page through its parents. It searches each page that has a name
        // scope until the name is found.
        for (var page = ScreenReader.ShownPage(activity); page != null && byName == null; page = page.Parent as Forms.Page)
            if (Forms.Internals.NameScope.GetNameScope(page) != null)
                byName = Forms.NameScopeExtensions.FindByName<Forms.Element>(page, name);
        // A view id is tried only when the name scope found nothing. Open dialogs are searched
        // newest first, then the activity.
        if (byName == null && reader.IdOf(name) is int id)
            // A dialog's view (a bottom sheet's option) before the activity's own.
            byName = HostScreen.OpenDialogs.Reverse().Select(d => d.ContentView?.FindViewById(id)).FirstOrDefault(v => v != null) ?? activity.FindViewById(id);
        if (byName != null)
        {
            // A thing found by name must be visible itself and through all its ancestors, or the
            // lookup stops with a refusal.
            if (!Shown(byName))
            {
                refusal = $"{name} is not shown";
                return null;
            }
            var shownItem = flat.FirstOrDefault(f => ReferenceEquals(f.Item.Target, byName));
            // When the thing is also among the read items, its item and row are kept. Otherwise
            // the Hit carries only the target, so no row fallback is possible.
            return shownItem.Item != null ? HitOf(shownItem) : new Hit { Target = byName, Name = name };
        }

        var wanted = name.Trim();
        var shownAs = 0;
        foreach (var f in flat)
        {
            if (f.Item.Target == null)
                continue;
            // N counts only matches by shown text: with #2 the second item showing that text is
            // taken.
            if (string.Equals(f.Item.Text?.Trim(), wanted, StringComparison.OrdinalIgnoreCase) && ++shownAs == nth)
            {
                // In field mode a Forms label's text names the next non-label item, but only when
                // that item is an input or picker; otherwise the label itself is the hit.
                if (field && f.Item.Kind == "label" && !(f.Item.Target is View))
                {
                    var next = flat.Skip(flat.IndexOf(f) + 1).FirstOrDefault(n => n.Item.Kind != "label");
                    if (next.Item?.Target is Forms.InputView || next.Item?.Target is Forms.Picker || next.Item?.Target is Forms.DatePicker || next.Item?.Target is Forms.TimePicker)
                        return HitOf(next);
                }
                return HitOf(f);
            }
            // An empty field shows its placeholder.
            if (string.IsNullOrEmpty(f.Item.Text) && string.Equals(f.Item.Hint?.Trim(), wanted, StringComparison.OrdinalIgnoreCase))
                return HitOf(f);
            // A tappable span is matched by its own text, and the hit targets the span while its
            // item stays the label.
            if (f.Item.Target is Forms.Label label && label.FormattedText != null)
            {
                var span = label.FormattedText.Spans.FirstOrDefault(s => s.GestureRecognizers.Count > 0 && string.Equals(s.Text?.Trim(), wanted, StringComparison.OrdinalIgnoreCase));
                if (span != null)
                    return HitOf(f, span);
            }
        }
        // Reached when no name, id, text, placeholder or span matched.
        refusal = $"nothing named or showing \"{name}\" on this screen";
        return null;
    }

    static bool Shown(object target)
    {
        switch (target)
        {
            case Forms.Element element:
                // Any Forms visual ancestor with IsVisible false hides the element.
                for (var e = element; e != null; e = e.Parent)
                    if (e is Forms.VisualElement visual && !visual.IsVisible)
                        return false;
                return true;
            case View view:
                // Both Invisible and Gone, on the view or any ancestor view, count as not shown.
                for (var v = view; v != null; v = v.Parent as View)
                    if (v.Visibility != ViewStates.Visible)
                        return false;
                return true;
            default:
                // Other targets, such as menu items, always count as shown.
                return true;
        }
    }
}
