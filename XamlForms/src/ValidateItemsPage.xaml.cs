/*
 * Builds a manager-facing tabbed page whose tabs depend on the user's rights and the company's
 * configuration: missions, then virtual cards or budgets, then mission orders. Tab icons are set
 * only on iOS. An optional callback is told the heading of the selected tab, both on every tab
 * change and once at construction when a starting index is given.
 */
using System;
using System.Collections.Generic;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Bratera.Service.Common.ModelExtensions;

namespace XamlForms
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ValidateItemsPage : MyTabbedPage
    {
        public ValidateItemsPage(Action<string> changePageTitle, int? selectedTabIndex = null, Guid? elementId = null)
        {
            // Absent optional arguments are logged as the literal "Null".
            ViewModel.Current.Device.AppCenterTrackEvent("ValidateItemsPage", new Dictionary<string, string>{
                { "selectedTabIndex", selectedTabIndex == null ? "Null" : selectedTabIndex.ToString()},
                { "elementId", elementId == null ? "Null" : elementId.ToString() },
            });
            
            InitializeComponent();

            if (ViewModel.Current.CanAccessPage(UserRightsEnum.ManageMissions)) {
                var missionSource = Device.RuntimePlatform == "iOS" ? new FileImageSource { File = "Pictures/ic_Project.png" } : null;
                Children.Add(new CompanyMissionsPage(elementId) { Title = ViewModel.Current.Localization.GetLocalizedString("main.menu.missions"), IconImageSource = missionSource });
            }

            if (ViewModel.Current.CompanyHasVirtualCards() && ViewModel.Current.CanAccessPage(UserRightsEnum.ManageVirtualCards))
            {
                var cardSource = Device.RuntimePlatform == "iOS" ? new FileImageSource { File = "Pictures/ic_virtualCard.png" } : null;
                var cardType = ViewModel.Current.getCardTypeFromPaymentConfig(ViewModel.Current.VirtualPaymentConfig);
                // A budget card type relabels the same cards tab as "budgets".
                var title = cardType == CardType.budget ? "main.menu.budgets" : "main.menu.virtualCards";
                Children.Add(new VirtualCardsPage(false, cardType) { Title = ViewModel.Current.Localization.GetLocalizedString(title), IconImageSource = cardSource });
            }

            if (ViewModel.Current.HasMissionOrder(isManagerContext: true) && ViewModel.Current.CanAccessPage(UserRightsEnum.ValidateMissionOrder))
            {
                var missionOrderSource = Device.RuntimePlatform == "iOS" ? new FileImageSource { File = "Pictures/ic_missionOrder.png" } : null;
                Children.Add(new Pages.MissionsOrderListPage(false, null) { Title = ViewModel.Current.Localization.GetLocalizedString("main.menu.missionOrders"), IconImageSource = missionOrderSource });
            }
            
            if (changePageTitle != null)
            {
                // The handler is registered only when a callback exists, so tab changes go
                // unreported without one.
                CurrentPageChanged += (sender, e) =>
                {
                    string title = GetPageTitle(CurrentPage);
                    changePageTitle(title);
                };
            }
            if (selectedTabIndex != null)
            {
                // The index counts only the tabs actually added, in the order above. For example,
                // without mission rights, index 0 is the cards tab. An index past the added tabs
                // makes this indexer throw.
                CurrentPage = Children[(int)selectedTabIndex];
                var title = GetPageTitle(CurrentPage);
                changePageTitle?.Invoke(title);
            }
        }

        /// <summary>
        /// Any page that is neither a cards page nor a missions page falls back to the
        /// mission-order list heading.
        /// </summary>
        private string GetPageTitle(Page currentPage)
        {
            var pageTitle = currentPage is VirtualCardsPage ? ViewModel.Current.Localization.GetLocalizedString("virtualCard.listToApprove") : ViewModel.Current.Localization.GetLocalizedString("company.missionOrder.list");
            pageTitle = currentPage is CompanyMissionsPage ? ViewModel.Current.Localization.GetLocalizedString("company.mission.list") : pageTitle;
            return pageTitle;
        }
    }
}
