/*
 * Binds one mission to a set of mobile form controls. It fills them from the mission and its
 * extended data, sets visibility, read-only state and button states, and passes the edited text
 * back to the view model for validation and change checks. The constructor stores the view model,
 * mission and controls in readonly fields, so every method works on that same set. FillMissionForm
 * drives display and calls RefreshButtons, RefreshTotalValue and SetReadOnlyItems itself. The
 * isNewItem flag decides whether mission values and totals appear at all.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Mobile;
using NoteDeFraisPortable.Mobile.Utils;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class MissionMobileHelpers
    {
        public readonly IActionBar TitleActionBar;
        public readonly ITextBox NameTextBox;
        public readonly ITextBox BudgetTextBox;
        public readonly ITextBox DescriptionTextBox;
        public readonly ITextBox TagsTextBox;
        public readonly ITextBLock CurrencyTextBlock;
        public readonly ITextBLock TotalTextBlock;
        public readonly ITextBLock TotalToReimburseTextBlock;
        public readonly ITextBLock TotalFieldTextBlock;
        public readonly ITextBLock TotalToReimburseFieldTextBlock;
        public readonly IButton AddInvoiceToMissionButton;
        public readonly IButton ShowInvoicesButton;
        /// <summary>
        /// When true, the form is treated as creating a mission: totals and both invoice buttons
        /// are hidden and no fields are filled from the mission.
        /// </summary>
        protected bool isNewItem;
        private readonly Mission mission;
        private readonly IViewModel model;

        public MissionMobileHelpers(IViewModel model, Mission mission, IActionBar titleActionBar, ITextBox nameTextBox, ITextBox budgetTextBox, ITextBox descriptionTextBox,ITextBox tagsTextBox, ITextBLock totalTextBlock, ITextBLock totalToReimburseTextBlock, ITextBLock totalFieldTextBlock, ITextBLock totalToReimburseFieldTextBlock, ITextBLock currencyTextBlock, IButton addInvoiceToMissionButton, IButton showInvoicesButton, bool isNewItem)
        {
            this.model = model;
            this.mission = mission;
            this.TitleActionBar = titleActionBar;
            this.NameTextBox = nameTextBox;
            this.BudgetTextBox = budgetTextBox;
            this.DescriptionTextBox = descriptionTextBox;
            this.CurrencyTextBlock = currencyTextBlock;
            this.TotalTextBlock = totalTextBlock;
            this.TotalToReimburseTextBlock = totalToReimburseTextBlock;
            this.TotalFieldTextBlock = totalFieldTextBlock;
            this.TotalToReimburseFieldTextBlock = totalToReimburseFieldTextBlock;
            this.AddInvoiceToMissionButton = addInvoiceToMissionButton;
            this.ShowInvoicesButton = showInvoicesButton;
            this.isNewItem = isNewItem;
            this.TagsTextBox = tagsTextBox;
        }

        /// <summary>
        /// For an existing, editable mission with InvoicesCount 0, the add button shows and the
        /// show-invoices button hides. When mission or model is null, no button changes and only an
        /// event is tracked.
        /// </summary>
        public void RefreshButtons()
        {
            if (mission != null && model != null)
            {
                AddInvoiceToMissionButton.SetHidden(isNewItem || mission.IsReadOnly);
                ShowInvoicesButton.SetHidden(isNewItem || mission.GetExtendedMission(model).InvoicesCount == 0);
                if (!isNewItem) 
                {
                    ShowInvoicesButton.Title = mission.GetExtendedMission(model).GetInvoicesCountStr(model);
                }
            }
            else
            {
                ViewModel.AppCenterTrackEvent("MissionMObileHelpers RefreshButtons : mission or model is null");
            } 
        }
        
        /// <summary>
        /// Totals are filled only for existing missions; the reimbursable amount is formatted in
        /// local currency.
        /// </summary>
        public void RefreshTotalValue()
        {
            if (!isNewItem && mission != null)
            {
                var extendedMission = mission.GetExtendedMission(model);
                TotalTextBlock.Text = extendedMission.GetValueStrWithCurrency(model);
                TotalToReimburseTextBlock.Text = extendedMission.GetValueToReimburseInLocalCurrencyStr(model);
            }
        }

        /// <summary>
        /// The add-invoice button is disabled rather than made read-only, so it is enabled exactly
        /// when editing is allowed.
        /// </summary>
        public void SetReadOnlyItems(bool isReadOnly) {
            NameTextBox.SetReadOnly(isReadOnly);
            BudgetTextBox.SetReadOnly(isReadOnly);
            DescriptionTextBox.SetReadOnly(isReadOnly);
            AddInvoiceToMissionButton.SetEnabled(!isReadOnly);
            TagsTextBox.SetReadOnly(isReadOnly);
        }

        public void FillMissionForm()
        {
            // model is read here before any null check, so it must be set before FillMissionForm
            // runs.
            CurrencyTextBlock.Text = model.User.Currency;
            RefreshButtons();
            TotalTextBlock.SetVisible(!isNewItem);
            TotalFieldTextBlock.SetVisible(!isNewItem);
            ShowOrHideTotalToReimburse(!isNewItem);
            // MissionHasTags already returns false for new items, so the tags box stays hidden
            // while creating.
            TagsTextBox.SetVisible(MissionHasTags(),false);
            
            if (!isNewItem && mission != null)
            {
                TitleActionBar.Title = mission.Name;
                NameTextBox.Text = mission.Name;
                // A missing budget shows empty text; otherwise the value is formatted with the
                // extended mission's currency symbol.
                BudgetTextBox.Text = !mission.Budget.HasValue ? "" : ViewModelHelpers.TryProcessDecimalToString(model, mission.Budget.Value, mission.GetExtendedMission(model).CurrencySymbol);
                DescriptionTextBox.Text = mission.Description ?? "";
                // Tag names are joined with " - ", so tags Paris and Client display as "Paris -
                // Client".
                TagsTextBox.Text = !(MissionHasTags()) ? string.Empty : string.Join(" - ", mission.GetExtendedMission(model).Tags?.Select(tag => tag.Name)); 
                
                RefreshTotalValue();
                // Read-only state is applied after all text is set, using the mission's own flag.
                SetReadOnlyItems(mission.IsReadOnly);
            }
            // Runs for new and existing items alike, so a model without a budget field hides both
            // the budget box and the currency label.
            SetBudgetFieldVisibility(model.MissionHasBudgetField());
        }       

        public void SetBudgetFieldVisibility(bool isVisible)
        {
            BudgetTextBox.SetVisible(isVisible, false);
            CurrencyTextBlock.SetVisible(isVisible);
        }

        public void ShowOrHideTotalToReimburse(bool isVisible)
        {
            TotalToReimburseFieldTextBlock.SetVisible(isVisible);
            TotalToReimburseTextBlock.SetVisible(isVisible);
        }

        /// <summary>
        /// Budget is passed as raw text after the description, the reverse of IsMissionModified's
        /// order. The mission and result are logged after the await, whatever the result.
        /// </summary>
        public async Task<ValidationResult> TryProcessFrom(Action<Action> dispatch, bool editMode, object activity = null)
        {
            var validationResult = await model.TryAddOrUpdateMission(dispatch, mission, NameTextBox.Text, DescriptionTextBox.Text, BudgetTextBox.Text, editMode, activity);
            Logger.LogEntity(mission);
            Logger.LogEntity(validationResult, "Mission Validation Result");
            return validationResult;
        }

        public bool IsMissionModified()
        {
            // Only name, budget and description are compared; tag changes are not detected here.
            return model.IsMissionModified(mission, NameTextBox.Text, BudgetTextBox.Text, DescriptionTextBox.Text);
        }
        
        /// <summary>
        /// Checks the already-set ExtendedMission first, then falls back to GetExtendedMission, so
        /// tags are found whether or not extended data was loaded before.
        /// </summary>
        public bool MissionHasTags()
        {
            return !isNewItem &&  mission != null && 
                   (
                       (mission.ExtendedMission != null && !mission.ExtendedMission.Tags.IsNullOrEmpty()) ||
                         (mission.GetExtendedMission(model) != null && !mission.GetExtendedMission(model).Tags.IsNullOrEmpty())
                   );

        }
    }
}
