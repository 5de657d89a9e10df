/*
 * A XAML-compiled view that exposes a bindable view model property and, whenever that property
 * changes, makes the new view model its binding context, so its XAML bindings resolve against it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamlForms.ViewModels;

namespace XamlForms.Pages.Payment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BrateraCardConfigComponent : ContentView
    {
        /// <summary>
        /// Defaults to two-way, so a value set here also flows back to the parent's bound source.
        /// </summary>
        public static readonly BindableProperty ConfigComponentViewModelProperty
            = BindableProperty.Create("ConfigComponentViewModel", typeof(BrateraCardConfigComponentViewModel),
                typeof(BrateraCardConfigComponent), defaultBindingMode: BindingMode.TwoWay, propertyChanged: ViewModelChanged);

        public BrateraCardConfigComponentViewModel ConfigComponentViewModel
        {
            get => (BrateraCardConfigComponentViewModel)GetValue(ConfigComponentViewModelProperty);
            set => SetValue(ConfigComponentViewModelProperty, value);
        }

        /// <summary>
        /// Runs after the stored value changes; a null newValue clears the binding context.
        /// </summary>
        private static void ViewModelChanged(BindableObject target, object oldValue, object newValue)
        {
            (target as BrateraCardConfigComponent).BindingContext = newValue;
        }

        public BrateraCardConfigComponent()
        {
            InitializeComponent();
        }
    }
}
