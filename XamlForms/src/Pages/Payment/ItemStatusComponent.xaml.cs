/*
 * A reusable view that shows a status text with a color, exposed as two one-way bindable string
 * properties that its XAML binds to through its own binding context.
 */
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItemStatusComponent : ContentView
    {
        public static readonly BindableProperty StatusProperty =
            BindableProperty.Create(
                propertyName: "Status",
                returnType: typeof(string),
                declaringType: typeof(ItemStatusComponent),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The default is read once, when the type is initialized, from the grey style's background
        /// color.
        /// </summary>
        public static readonly BindableProperty StatusColorProperty = BindableProperty.Create(
            propertyName: "StatusColor",
            returnType: typeof(string),
            declaringType: typeof(ItemStatusComponent),
            defaultValue: StateStyle.GetStateStyleByColor("grey").BackgroundColor,
            defaultBindingMode: BindingMode.OneWay);

        /// <summary>
        /// The wrappers go through GetValue and SetValue so that bindings, styles and change
        /// notifications apply.
        /// </summary>
        public string Status
        {
            get => (string) GetValue(ItemStatusComponent.StatusProperty);
            set => SetValue(ItemStatusComponent.StatusProperty, value);
        }

        public string StatusColor
        {
            get => (string) GetValue(ItemStatusComponent.StatusColorProperty);
            set => SetValue(ItemStatusComponent.StatusColorProperty, value);
        }

        public ItemStatusComponent()
        {
            // The view becomes its own binding context, so that the XAML's bindings resolve
            // against Status and StatusColor.
            BindingContext = this;
            this.InitializeComponent();
        }
    }
}
