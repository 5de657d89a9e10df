using System;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// E-mail entry of the login and sign-up forms. The Android renderer shows a drawable and the
    /// localized PlaceHolder key, and reports the loss of focus through AndroidUnFocused.
    /// </summary>
    public class LoginEntry : Entry
    {
        public event Action AndroidUnFocused;

        public bool ShouldShowDrawable { get; set; } = true;

        public string PlaceHolder { get; set; }

        public void FireAndroidUnFocused()
        {
            AndroidUnFocused?.Invoke();
        }
    }
}
