/*
 * Bridges any view event, found by name through reflection, to an ICommand. OnAttachedTo looks the
 * event up on the view's runtime type, builds a delegate of that event's own handler type over
 * OnEvent, and subscribes it. OnDetachingFrom removes that same delegate, so the eventInfo and
 * eventHandler fields carry the subscription between the two calls, and detaching relies on an
 * earlier attach having succeeded. The behavior's BindingContext follows the view's, which lets
 * Command bindings resolve against the view model.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace Renbevel.Mobile.Behaviors
{
    /// <summary>
    /// Runs Command when the view raises the event named EventName, with the event's arguments
    /// through EventArgsConverter. The behavior takes the view's BindingContext, so that Command
    /// can be bound to the view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));
        public static readonly BindableProperty EventArgsConverterProperty =
            BindableProperty.Create(nameof(EventArgsConverter), typeof(IValueConverter), typeof(EventToCommandBehavior));

        EventInfo eventInfo;
        Delegate eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public IValueConverter EventArgsConverter
        {
            get => (IValueConverter)GetValue(EventArgsConverterProperty);
            set => SetValue(EventArgsConverterProperty, value);
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Copies the current context at once, since BindingContextChanged reports only later
            // changes.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;

            // EventName must be set before attaching. An unknown name throws here, after the
            // BindingContextChanged subscription is already made but before any event handler is
            // added.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"{bindable.GetType().Name} has no event {EventName}.");
            var onEvent = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // Works because OnEvent's (object, EventArgs) parameters accept handlers whose args
            // derive from EventArgs, such as ItemTappedEventArgs.
            eventHandler = onEvent.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            eventInfo.RemoveEventHandler(bindable, eventHandler);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        void OnEvent(object sender, EventArgs eventArgs)
        {
            // Without a converter the raw event args become the parameter. With
            // ItemTappedEventArgsConverter, the tapped item becomes the parameter instead.
            var parameter = EventArgsConverter == null
                ? eventArgs
                : EventArgsConverter.Convert(eventArgs, typeof(object), null, null);

            // A null Command, or one whose CanExecute is false, silently ignores the event.
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
