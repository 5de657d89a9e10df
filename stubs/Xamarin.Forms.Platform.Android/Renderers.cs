// Stand-in for Xamarin.Forms.Platform.Android (the package's Android half, built only against
// Mono.Android): the renderer base classes the app extends. A renderer is a plain Android view
// holding its Forms element and native control; this host never draws them.
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms;
using AView = Android.Views.View;



namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target)
            : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public partial class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; private set; }

        public TElement NewElement { get; private set; }
    }

    public partial class VisualElementChangedEventArgs : ElementChangedEventArgs<VisualElement>
    {
        public VisualElementChangedEventArgs(VisualElement oldElement, VisualElement newElement)
            : base(oldElement, newElement)
        {
        }
    }

    public abstract partial class VisualElementRenderer<TElement> : ViewGroup
        where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>The element SetElement gave; null until then (the host makes a renderer only where a user types in one).</summary>
        public TElement Element { get; private set; }

        /// <summary>Gives the renderer its element, as the platform does when it shows one: OnElementChanged hears of it.</summary>
        public void SetElement(TElement element)
        {
            // Unlike Forms, this stub does not subscribe to the element's PropertyChanged, so
            // OnElementPropertyChanged is never called, and it raises no ElementChanged event.
            var oldElement = Element;
            Element = element;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        /// <summary>Whether the renderer makes the renderers of the element's children; nothing does here.</summary>
        protected bool AutoPackage { get; set; } = true;

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }
    }

    public abstract partial class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View
        where TNativeView : AView
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            if (control != null)
                AddView(control);
        }

        protected virtual TNativeView CreateNativeControl()
        {
            return default(TNativeView);
        }
    }

    public abstract partial class ViewRenderer : ViewRenderer<View, AView>
    {
        protected ViewRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class FormsEditText : EditText
    {
        public FormsEditText(Context context)
            : base(context)
        {
        }
    }

    public abstract partial class EntryRendererBase<TControl> : ViewRenderer<Entry, TControl>
        where TControl : AView
    {
        protected EntryRendererBase(Context context)
            : base(context)
        {
        }
    }

    public partial class EntryRenderer : EntryRendererBase<FormsEditText>
    {
        public EntryRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class EditorRenderer : ViewRenderer<Editor, FormsEditText>
    {
        public EditorRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class LabelRenderer : ViewRenderer<Label, TextView>
    {
        public LabelRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class PickerRenderer : ViewRenderer<Picker, EditText>
    {
        public PickerRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class DatePickerRenderer : ViewRenderer<DatePicker, EditText>
    {
        public DatePickerRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class ImageRenderer : ViewRenderer<Image, ImageView>
    {
        public ImageRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class SearchBarRenderer : ViewRenderer<SearchBar, SearchView>
    {
        public SearchBarRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class TableViewRenderer : ViewRenderer<TableView, global::Android.Widget.ListView>
    {
        public TableViewRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class TabbedRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedRenderer(Context context)
            : base(context)
        {
        }
    }

    public partial class ScrollViewRenderer : AndroidX.Core.Widget.NestedScrollView
    {
        public ScrollViewRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Nothing in this stub sets Element, so it stays null and OnElementChanged is never
        /// called; the Forms renderer sets both through SetElement.
        /// </summary>
        public ScrollView Element { get; private set; }

        protected virtual void OnElementChanged(VisualElementChangedEventArgs e)
        {
        }
    }

    public partial class CellRenderer
    {
        protected virtual AView GetCellCore(Cell item, AView convertView, ViewGroup parent, Context context)
        {
            // Returns null here; the Forms CellRenderer builds and returns a native view for the
            // cell.
            return null;
        }
    }

    public partial class ViewCellRenderer : CellRenderer
    {
    }

    public abstract partial class PlatformEffect : PlatformEffect<ViewGroup, AView>
    {
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    public partial class FrameRenderer : VisualElementRenderer<Frame>
    {
        /// <summary>
        /// Derives here from VisualElementRenderer&lt;Frame&gt;, whereas the Forms AppCompat
        /// FrameRenderer is a CardView.
        /// </summary>
        public FrameRenderer(Context context)
            : base(context)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public static partial class ViewExtensions
    {
        public static void RemoveFromParent(this AView view)
        {
            (view?.Parent as ViewGroup)?.RemoveView(view);
        }

        public static void SetBackground(this AView view, global::Android.Graphics.Drawables.Drawable drawable)
        {
            view.Background = drawable;
        }
    }

    public static partial class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            if (self.IsDefault)
                return global::Android.Graphics.Color.Transparent;
            return new global::Android.Graphics.Color((int)(self.A * 255) << 24 | (int)(self.R * 255) << 16 | (int)(self.G * 255) << 8 | (int)(self.B * 255));
        }
    }
}

namespace Xamarin.Forms.Platform.Android.AppLinks
{
    /// <summary>App links are indexed by the Android system; there is none on this host.</summary>
    public partial class AndroidAppLinks
    {
        public static void Init(global::Android.App.Activity activity)
        {
        }
    }
}
