using System;

namespace NoteDeFraisPortable.Device
{
    /// <summary>
    /// A short message shown by the device over the current page, with an optional action run when it is tapped.
    /// </summary>
    public class ToastMessage
    {
        public ToastMessage(string message) : this(string.Empty, message)
        {
        }

        public ToastMessage(string title, string message, ToastState state = ToastState.Success, Action clickAction = null)
        {
            Title = title;
            Message = message;
            State = state;
            ClickAction = clickAction;
        }

        public string Title { get; set; }

        public string Message { get; set; }

        public ToastState State { get; set; }

        public Action ClickAction { get; set; }
    }
}
