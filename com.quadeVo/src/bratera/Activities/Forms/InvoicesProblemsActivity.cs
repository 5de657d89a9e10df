/*
 * Android activity that shows the invoices problems page for the result of an operation on several
 * invoices. After the base setup and the restart check, it initialises Forms. It then reads the
 * JSON result from the intent, deserialises it and passes it to the page.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using com.quadevo.bratera.Activities.Forms.Payment;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using XamlForms;
using NoteDeFraisPortable.Helpers;

namespace com.quadevo.bratera.Activities.Forms
{
    /// <summary>
    /// Only a label is set, so the launch mode and orientation are Android's defaults.
    /// </summary>
    [Activity(Label = "InvoicesProblemsActivity")]
    public class InvoicesProblemsActivity : AndroidFormsApplicationActivity
    {

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (shouldRestartApplication)
                return;
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Without this extra no page is loaded, and the activity stays empty.
            if (Intent.HasExtra("KeyElementsMultiOperationsResult"))
            {
                var modifiedInvoicesInformation = SerializationHelpers.FromSerializedString<ElementsMultiOperationsResult<ModifiedInvoice>>(Intent.GetStringExtra("KeyElementsMultiOperationsResult"), SerializationType.Json);

                LoadPage(App.GetInvoicesProblemsPage(modifiedInvoicesInformation));
            }             
        }
    }
}
