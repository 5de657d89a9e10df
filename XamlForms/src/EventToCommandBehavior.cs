/*
 * Turns a named view event into a command call. OnAttachedTo finds the event by reflection, builds
 * a delegate to OnEvent of the event's own handler type and subscribes it. OnDetachingFrom removes
 * that same delegate through the stored EventInfo. The behaviour also copies the view's binding
 * context and follows its changes, so Command, Converter and CommandCallback can be bound to the
 * page's view model.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// View behaviour: when the view raises the event named EventName, Command runs with the event
    /// arguments passed through Converter, then CommandCallback gets the view.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty ConverterProperty =
            BindableProperty.Create(nameof(Converter), typeof(IValueConverter), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandCallbackProperty =
            BindableProperty.Create(nameof(CommandCallback), typeof(Action<object>), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// The view this behaviour is attached to; read when its binding context changes and
        /// cleared on detaching.
        /// </summary>
        private View associatedObject;
        /// <summary>
        /// Kept with eventHandler so OnDetachingFrom removes exactly the delegate that was added.
        /// </summary>
        private EventInfo eventInfo;
        private Delegate eventHandler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public IValueConverter Converter
        {
            get { return (IValueConverter)GetValue(ConverterProperty); }
            set { SetValue(ConverterProperty, value); }
        }

        public Action<object> CommandCallback
        {
            get { return (Action<object>)GetValue(CommandCallbackProperty); }
            set { SetValue(CommandCallbackProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            associatedObject = bindable;
            // The behaviour's bindings resolve against the view's binding context.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;

            // EventName must be set before attaching. GetRuntimeEvent searches the view's runtime
            // type for a public event, inherited ones included, and an unknown name throws below.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
                throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}' on {bindable.GetType().Name}");
            // OnEvent is private, so it is looked up among declared methods. CreateDelegate binds
            // it to this instance under the event's handler type. That works for any handler whose
            // arguments derive from EventArgs, for example EventHandler<TextChangedEventArgs> on
            // an Entry's TextChanged.
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            eventHandler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            // eventInfo is null if attaching stopped before the lookup succeeded, and removal is
            // then skipped.
            eventInfo?.RemoveEventHandler(bindable, eventHandler);
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            eventInfo = null;
            eventHandler = null;
            associatedObject = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            // Keeps the behaviour's bindings following the view when its context is replaced after
            // attaching.
            BindingContext = associatedObject?.BindingContext;
        }

        private void OnEvent(object sender, EventArgs eventArgs)
        {
            // Without a Converter the raw event arguments become the command parameter. The
            // converter gets object as target type, and no parameter or culture.
            var parameter = Converter != null ? Converter.Convert(eventArgs, typeof(object), null, null) : eventArgs;
            // Command runs only when CanExecute accepts the parameter, but CommandCallback runs
            // either way with the view that raised the event.
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
            CommandCallback?.Invoke(sender);
        }
    }
}
