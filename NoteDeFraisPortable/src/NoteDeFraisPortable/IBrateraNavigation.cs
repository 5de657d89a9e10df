/*
 * Navigation contract for moving between screens from shared code. It offers generic page
 * navigation with optional data, typed entry points for invoices, missions, budgets, lists and web
 * content, and helpers for the navigation bar and for leaving a view. Most targets take an
 * optional context or activity typed as object, so the interface names no platform type.
 */
using System;
using System.Collections.Generic;

namespace NoteDeFraisPortable
{
    public interface IBrateraNavigation
    {
        void NavigateTo(string page, object data = null);
        void NavigateToAttachedFiles(Model.ABindableWithSyncStateAndReadOnly item, bool isNewItem, string objectType, Guid? newObjectId = null, object activity = null);
        void GoBack();
        void NavigateToBrowser(Uri uri, bool isFromAppLinks = false);
        void NavigateToHtmlWebView(string htmlSource, string pageTitle);
        void NavigateToInvoice(Guid id, object context = null);
        void NavigateToSignatureInfoPage(Guid id, string signatureInfo, bool isLegallyArchived, bool isAttachedFile, object context = null);
        void NavigateToMission(Guid id, object context = null);
        void NavigateToInvoiceList(object context = null);
        void NavigateToWfElementsList(object context = null, int? tabIndex = null);
        /// <summary>
        /// With no arguments, the budget id is null and the source is Unknown.
        /// </summary>
        void NavigateToBudget(Guid? budgetId = null, WebContracts.AddBudgetSourceEnum addBudgetSource = WebContracts.AddBudgetSourceEnum.Unknown, object context = null);
        void ChangeNavigationBarTitle(string title);
        /// <summary>
        /// Each tuple pairs a string with the Action it triggers; shouldDeleteButtons picks removal
        /// over adding.
        /// </summary>
        void AddOrDeleteWarningButtonItems(List<(string, Action)> items, bool shouldDeleteButtons);        
        void NavigateToOneClickSignUpPage1();
        void ShowImageView(string imageUri, Model.Invoice invoice);
        void ShowGuestsView(Guid id);
        void ShowContactForm(Model.Contact contact);
        void ShowAutoComplete(Model.VehicleType vehicleType, string addressToComplete, string sourceLocation, bool isForPerdiem);
        void ShowAutoCompleteCompaniesSelectorPage(Action<WebService.CompanyAutoCompleteBackwardsCompatible> fillMerchantRelatedFieldsFunc);
        void GoBackFromContactList(object activity);
        void GoBackFromTransactionList(object activity);
        void ExitView(object context);
    }
}
