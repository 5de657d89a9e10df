using Bratera.Mobile;
using com.quadevo.bratera.CustomWidget;

namespace com.quadeVo
{
    /// <summary>
    /// The Android views of the receipt form's VAT helper.
    /// </summary>
    public static class VATMobileHelperExtensions
    {
        extension(VATMobileHelper vatMobileHelper)
        {
            /// <summary>
            /// The expandable notice about the VAT of the form the helper fills (indicatorVat, in the screen of its
            /// VAT-free amount field); null when the screen has none.
            /// </summary>
            public ExpandableTextView IndicatorVat => (vatMobileHelper.VatFreeAmountBox as AndroidView)?.View?.RootView?.FindViewById<ExpandableTextView>(Resource.Id.indicatorVat);
        }
    }
}
