using System.Threading.Tasks;
using Bratera.Mobile;
using com.quadeVo.FormulaireAjout;
using NoteDeFraisPortable.Helpers;
using NoteDeFraisPortable.Model;
using View = Android.Views.View;

namespace com.quadeVo
{
    public partial class AddInvoiceActivity : NewItemApplicationPage, View.IOnClickListener
    {
        /// <summary>
        /// The mission and payment instrument choosers over the native spinners, made when the
        /// spinners are first filled.
        /// </summary>
        private AndroidSpinner<Mission> AndroidSpinnerMission;
        private AndroidSpinner<PaymentInstrument> AndroidSpinnerPaymentInstrument;

        /// <summary>
        /// How many times the start work of DoOnStart ran for this screen.
        /// </summary>
        private int startAppCounter;

        /// <summary>
        /// Shows the amount to reimburse in the user's own currency when it applies.
        /// </summary>
        private void ConfigureConvertedValueToReimbursement(NewItemContext<IView, IUIContext> newItemContext)
        {
            DisplayValueToReimburseInLocalCurrencyIfNeeded();
        }

        /// <summary>
        /// Shows the reimbursement rates of the selected category when they apply.
        /// </summary>
        private void ConfigureFactorToReimbursement(NewItemContext<IView, IUIContext> newItemContext)
        {
            ShowOrHideReimbursementRates(item as Invoice);
        }

        /// <summary>
        /// Shows once, on the UI thread, how receipts are read from their picture.
        /// </summary>
        private Task DisplayHowItWorks()
        {
            RunOnUiThread(() => ViewModel.Current.Device.ShowUserExperiencePopUp("FirstOCR", null, null, this));
            return Task.CompletedTask;
        }
    }
}
