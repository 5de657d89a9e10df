using System;
using Xamarin.Forms;

namespace XamlForms
{
    /// <summary>
    /// Password entry; the Android renderer reports the loss of focus through AndroidUnFocused.
    /// </summary>
    public class PasswordEntry : Entry
    {
        public event Action AndroidUnFocused;

        public void FireAndroidUnFocused()
        {
            AndroidUnFocused?.Invoke();
        }
    }
}
