/*
 * Shows the contact editing screen, a Xamarin.Forms page hosted in an Android activity. If the
 * launching intent has a "ContactId" extra, that contact is fetched, online or locally depending
 * on company settings, and passed to the page. Otherwise the page receives null.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.OS;
using NoteDeFraisPortable.Model;
using Bratera.Helpers;

namespace com.quadevo.bratera
{
    [Activity(Theme = "@style/AppTheme.Bratera")]
    public class AddContactActivity : AndroidFormsApplicationActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The restart flag comes from the base activity; when it is set, Forms initialization
            // and page loading are both skipped.
            if (this.shouldRestartApplication)
            {
                return;
            }

            Xamarin.Forms.Forms.Init(this, bundle);
            if (Intent.HasExtra("ContactId"))
            {
                // The Guid constructor throws FormatException if the extra is not a valid Guid
                // string.
                var contactId = new Guid(Intent.GetStringExtra("ContactId"));
                Contact contact = ViewModel.Current.CompanySettings.HasOnlineContactsOnly() ? ViewModel.Current.GetContactByIdOnline(contactId) : ViewModel.Current.GetContact(contactId);
                LoadPage(XamlForms.App.GetAddContactPage(contact));
            }
            else
            {
                LoadPage(XamlForms.App.GetAddContactPage(null));
            }
        }
        public override void OnBackPressed()
        {
            base.OnBackPressed();
        }
    }
}
