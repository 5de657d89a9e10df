// Stand-in for Acr.UserDialogs (not served here): the dialog settings the callers fill in.
using System;
using System.Drawing;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        /// <summary>
        /// MaskType has only Black here; the library's enum also has Clear, Gradient and None.
        /// </summary>
        Black
    }

    public enum InputType
    {
        Default,
        Name
    }

    public enum ToastPosition
    {
        /// <summary>
        /// ToastPosition has only Bottom here; the library's enum also has Top.
        /// </summary>
        Bottom
    }

    public class AlertConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }

        public int? AndroidStyleId { get; set; } = DefaultAndroidStyleId;

        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; }

        public Action OnAction { get; set; }
    }

    public class ConfirmConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }

        public int? AndroidStyleId { get; set; } = DefaultAndroidStyleId;

        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        public Action<bool> OnAction { get; set; }

        public ConfirmConfig SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public ConfirmConfig SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public ConfirmConfig SetOkText(string okText)
        {
            OkText = okText;
            return this;
        }

        public ConfirmConfig SetCancelText(string cancelText)
        {
            CancelText = cancelText;
            return this;
        }

        public ConfirmConfig SetAction(Action<bool> onAction)
        {
            OnAction = onAction;
            return this;
        }
    }

    public class PromptConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public string Text { get; set; }

        public string Placeholder { get; set; }

        public string OkText { get; set; }

        public string CancelText { get; set; }

        public bool IsCancellable { get; set; }

        public InputType InputType { get; set; }

        public Action<PromptResult> OnAction { get; set; }
    }

    public class PromptResult
    {
        public PromptResult(bool ok, string text)
        {
            Ok = ok;
            Text = text;
        }

        public bool Ok { get; }

        public string Text { get; }
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public ToastPosition Position { get; set; }

        public Color? BackgroundColor { get; set; }

        public Color? MessageTextColor { get; set; }
    }

    public class ActionSheetConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }
    }

    public class DatePromptConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }
    }

    public class TimePromptConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }
    }

    public class LoginConfig
    {
        public static int? DefaultAndroidStyleId { get; set; }
    }
}
