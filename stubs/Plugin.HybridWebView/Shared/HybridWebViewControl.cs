// Stand-in for Plugin.HybridWebView (not served here): the web view control, with no browser behind it.
using System;
using Plugin.HybridWebView.Shared.Delegates;
using Xamarin.Forms;

namespace Plugin.HybridWebView.Shared
{
    public class HybridWebViewControl : View
    {
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(HybridWebViewControl), null);

        public event EventHandler<DecisionHandlerDelegate> OnNavigationStarted;

        public event EventHandler<string> OnNavigationCompleted;

        public event EventHandler<int> OnNavigationError;

        public event EventHandler OnContentLoaded;

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        /// <summary>
        /// Null: nothing is ever loaded.
        /// </summary>
        public string CurrentUrl { get; private set; }

        public void Dispose()
        {
        }
    }
}
