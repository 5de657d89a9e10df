/*
 * Builds the login page from its XAML markup and lets a handler switch the password field between
 * masked and plain text.
 */
using System;
using NoteDeFraisPortable.Mobile.Utils;
using Xamarin.Forms;


namespace XamlForms
{
    public partial class LoginPage : ContentPage, IThemableView
    {
        public LoginPage()
        {
            // Creates the named controls such as UserPassword, so it must run before the handler
            // can use them.
            InitializeComponent();
        }


        void ShowHidePassword(object sender, EventArgs e)
        {
            //change password visibility
            UserPassword.IsPassword = !UserPassword.IsPassword;
        }
    }
}
