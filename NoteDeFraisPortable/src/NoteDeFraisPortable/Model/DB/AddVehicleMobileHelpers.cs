/*
 * Connects a vehicle edit form's widgets to one Vehicle and the view model. The constructor stores
 * the controls and wires their events: a spinner change re-evaluates the power and electric
 * fields, each power edit re-validates, and the electric-vehicle help opens from both an image and
 * a text. FillVehicleForm loads the vehicle into the controls, converting distances to the model's
 * unit, then applies visibility and read-only rules. Power errors go either to the
 * EditPowerTextChanged callback or to TxtPowerChanged. TryProcessFrom passes the current control
 * text to the model for saving, syncs, and then uploads any attached files held in memory.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

using Bratera.Foundations.DotNetExtensions;
using Bratera.Helpers;
using Bratera.Mobile;

namespace NoteDeFraisPortable.Model.DB
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class AddVehicleMobileHelpers
    {
        public readonly ITextBox VehicleName;
        public readonly ITextBox AdministrativePower;
        public readonly ITextBox EditTextDistance;
        public readonly ITextBox EditTextDistanceLastYear;

        public readonly ITextBLock TxtDistanceUnit;
        public readonly ITextBLock TxtDistanceUnitLastYear;
        public readonly ITextBLock TxtPowerUnit;
        public readonly ITextBLock TxtPowerChanged;
        public readonly ITextBLock TxtPower;
        public readonly ITextBLock TxtElectricVehicle;

        public readonly ISpinner<ExtendedVehicleType> VehicleTypeSpinner;
        public readonly IButton ShowVehicleAttachedFilesButton;
        public readonly IButton ImgElectricVehicle;

        public readonly ICheckBox IsElectricVehicleCheckBox;
      
        protected bool isNewItem;
        /// <summary>
        /// May be null. FillVehicleForm then returns early, and
        /// IsCurrentVehicleUsedInAnyMileageExpense returns false.
        /// </summary>
        private readonly Vehicle vehicle;
        private readonly IViewModel model;

        /// <summary>
        /// Receives (hasError, message) for the power field. When it is set, this class leaves
        /// TxtPowerChanged alone and the caller decides how to show the error.
        /// </summary>
        public Action<bool, string> EditPowerTextChanged { get; set; }

        

        public AddVehicleMobileHelpers(
            IViewModel model,
            Vehicle vehicle,
            ITextBox vehicleName,
            ISpinner<ExtendedVehicleType> vehicleTypeSpinner,
            ITextBox administrativePower,
            ITextBox editTextDistance,
            ITextBox editTextDistanceLastYear,
            ITextBLock txtDistanceUnit,
            ITextBLock txtDistanceUnitLastYear,
            ITextBLock txtPowerUnit,
            ITextBLock txtPowerChanged,
            ITextBLock txtPower,
            ITextBLock txtElectricVehicle,
            IButton imgElectricVehicle,
            IButton showVehicleAttachedFilesButton,
            ICheckBox isElectricVehicleCheckBox,
            bool isNewItem,
            Action<bool, string> editPowerTextChanged = null
            )
        {
            this.model = model;
            this.vehicle = vehicle;
            this.VehicleName = vehicleName;
            this.VehicleTypeSpinner = vehicleTypeSpinner;
            this.AdministrativePower = administrativePower;
            this.EditTextDistance = editTextDistance;
            this.EditTextDistanceLastYear = editTextDistanceLastYear;
            this.TxtDistanceUnit = txtDistanceUnit;
            this.TxtDistanceUnitLastYear = txtDistanceUnitLastYear;
            this.TxtPowerUnit = txtPowerUnit;
            this.isNewItem = isNewItem;
            this.TxtPowerChanged = txtPowerChanged;
            this.TxtPower = txtPower;
            this.TxtElectricVehicle = txtElectricVehicle;
            this.ImgElectricVehicle = imgElectricVehicle;
            this.ShowVehicleAttachedFilesButton = showVehicleAttachedFilesButton;
            this.EditPowerTextChanged = editPowerTextChanged;
            this.IsElectricVehicleCheckBox = isElectricVehicleCheckBox;

            // Uses the newly selected type to recompute the power field's visibility and read-only
            // state and whether the electric-vehicle help is shown.
            this.VehicleTypeSpinner.ItemChanged += (sender, p) =>
            {
                PowerFieldState(this.VehicleTypeSpinner.SelectedItem.Value);
                ElectricVehicleFieldState(this.VehicleTypeSpinner.SelectedItem.Value);
            };
            // The bool result is discarded; each edit is handled only for its side effect of
            // showing or hiding the power error.
            this.AdministrativePower.TextChanged += () => { this.HasValidAdministrativePower(); };
            // The image tap here and the text click on the next line open the same help.
            imgElectricVehicle.TouchUp += () => this.model.DisplayElectricVehicleHelp();
            this.TxtElectricVehicle.OnTextClicked(() => this.model.DisplayElectricVehicleHelp());
            
        }
        
        /// <summary>
        /// Returns (hasError, message). For example, "30" gives (false, ""), "75" gives the
        /// max-power message, "150" and "abc" give the invalid message, and an empty string gives
        /// no error.
        /// </summary>
        private Tuple<bool, string> EditPowerValidation(string administrativePower)
        {
            int iAdministrativePower;

            if (!string.IsNullOrEmpty(administrativePower) && int.TryParse(administrativePower, out iAdministrativePower))
            {
                if (iAdministrativePower >= 0 && iAdministrativePower <= 50)
                {
                    return new Tuple<bool, string>(false, string.Empty);
                }

                // Values from 51 to 100 get a separate message from values above 100.
                if (iAdministrativePower <= 100)
                {
                    return new Tuple<bool, string>(true,
                        this.model.Localization.GetLocalizedString("vehicle.power.maxAdministrativePower"));
                }

                return new Tuple<bool, string>(true,
                    this.model.Localization.GetLocalizedString("vehicle.power.invalidAdministrativePower"));
            }

            // Reached when the text is empty or is not an integer. Empty input counts as no error
            // here, so the field may be left blank at this stage.
            if (string.IsNullOrEmpty(administrativePower))
            {
                return new Tuple<bool, string>(false, string.Empty);
            }

            return new Tuple<bool, string>(true,
                this.model.Localization.GetLocalizedString("vehicle.power.invalidAdministrativePower"));
        }

        /// <summary>
        /// Returns true when there is no error. It also routes the message to the callback if one
        /// is set, and otherwise to TxtPowerChanged.
        /// </summary>
        private bool HasValidAdministrativePower()
        {
            Tuple<bool, string> validationResult = EditPowerValidation(this.AdministrativePower.Text);
            if (this.EditPowerTextChanged != null)
            {
                this.EditPowerTextChanged?.Invoke(validationResult.Item1, validationResult.Item2);
            }
            else
            {
                if (validationResult.Item1)
                {
                    TxtPowerChanged.SetVisible(true);
                    TxtPowerChanged.Text = validationResult.Item2;
                }
                else
                {
                    TxtPowerChanged.SetVisible(false);
                }
            }

            return !validationResult.Item1;
        }
        
        /// <summary>
        /// Writes the vehicle's values into the controls. After that, the type-dependent field
        /// states and the lock rules must run in that order.
        /// </summary>
        public void FillVehicleForm()
        {
            if (this.vehicle == null)
            {
                return;
            }

            var administrativePowerSymbol = this.model.Localization.GetLocalizedString("vehicle.administrativepower.symbol");

            VehicleName.Text = this.vehicle.Name ?? "";
            // Picks the entry from the shared type list whose Value matches the stored type.
            VehicleTypeSpinner.SelectedItem = ViewModel.VehicleTypes.FirstOrDefault(v => v.Value == this.vehicle.VehicleType);
            AdministrativePower.Text = model.TryProcessIntToString(vehicle.AdministrativePower);
            // Convert.ToInt32 on a decimal rounds to the nearest integer, with ties going to even.
            // For example, 12.5 gives 12 and 13.5 gives 14.
            EditTextDistance.Text = model.TryProcessIntToString(Convert.ToInt32(GetVehicleCreationYearDistance(this.vehicle)));
            EditTextDistanceLastYear.Text= model.TryProcessIntToString(Convert.ToInt32(GetVehicleLastYearDistance(this.vehicle)));
            this.TxtPowerUnit.Text = administrativePowerSymbol;
            this.TxtDistanceUnit.Text = this.model.GetDistanceUnitSymbol();
            this.TxtDistanceUnitLastYear.Text = this.model.GetDistanceUnitSymbol();
            this.TxtElectricVehicle.Text = this.model.Localization.GetLocalizedString("vehicle.form.electricVehicle");

            // Run after the spinner is set so visibility matches the loaded type. For ElectricCar,
            // PowerFieldState replaces the power text just written with a localized label. For
            // other types, it rewrites the stored power and validates it.
            PowerFieldState(this.VehicleTypeSpinner.SelectedItem.Value);
            ElectricVehicleFieldState(this.VehicleTypeSpinner.SelectedItem.Value);

            // A null IsElectricCar leaves the box unchecked.
            this.IsElectricVehicleCheckBox.SetChecked(this.vehicle.IsElectricCar.HasValue && this.vehicle.IsElectricCar.Value);

            // && binds tighter than ||. The form locks when the company setting blocks personal
            // vehicles, or when there is no workflow by vehicles and the vehicle already appears
            // in a mileage expense.
            if (SettingsHelpers.ShouldBlockAddPersonalVehicles(this.model.User
                .CompanyConfigurationSettings) || !this.model.HasWorkflowByVehicles() && this.IsCurrentVehicleUsedInAnyMileageExpense())
            {
                SetReadOnlyVehicleForm();
            }
        }

        public void SetReadOnlyVehicleForm()
        {

            // The name stays editable unless the vehicle is used in a mileage expense. Every other
            // input is locked regardless.
            this.VehicleName.SetReadOnly(this.IsCurrentVehicleUsedInAnyMileageExpense());
            this.VehicleTypeSpinner.SetReadOnly(true);
            this.AdministrativePower.SetReadOnly(true);
            this.EditTextDistance.SetReadOnly(true);
            this.EditTextDistanceLastYear.SetReadOnly(true);
            this.TxtPowerUnit.SetReadOnly(true);
            this.TxtDistanceUnit.SetReadOnly(true);
            this.TxtDistanceUnitLastYear.SetReadOnly(true);
            this.TxtElectricVehicle.SetReadOnly(true);
            this.IsElectricVehicleCheckBox.SetReadOnly(true);
        }

        /// <summary>
        /// Converts the creation-year distance to the model's unit. Kilometres are returned as
        /// stored, miles come from MileageHelpers, and any other unit value falls back to the
        /// stored kilometres.
        /// </summary>
        public decimal GetVehicleCreationYearDistance(Vehicle vehicle)
        {
            switch (this.model.GetDistanceUnit())
            {
                case Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.km:
                    return vehicle.CreationYearKm;

                case Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.mile:
                    return MileageHelpers.GetCreationYearMiles(vehicle);
            }

            return vehicle.CreationYearKm;
        }

        public decimal GetVehicleLastYearDistance(Vehicle vehicle)
        {
            // Miles use the miles helper. Every other unit uses the plain last-year distance.
            return model.GetDistanceUnit() == Bratera.Service.Common.Model.Mileages.DistanceUnitEnum.mile ? MileageHelpers.GetDistanceLastYearMiles(vehicle) : MileageHelpers.GetLastYearDistance(vehicle);
        }

        public bool ShowElectricVehicleField(VehicleType vehicleType)
        {
            // The result depends only on whether the user's country is in this code list. The
            // vehicleType argument does not affect it.
            return this.model.IsUserLocalCountry(new List<string> { "FR", "MC" }
                );
        }

        public void ElectricVehicleFieldState(VehicleType vehicleType)
        {
            bool showElectricVehicleField = this.ShowElectricVehicleField(vehicleType);

            this.TxtElectricVehicle.SetVisible(showElectricVehicleField);
            // The help image hides and shows together with its text. The checkbox itself is not
            // changed here.
            this.ImgElectricVehicle.SetHidden(!showElectricVehicleField);
        }

        /// <summary>
        /// Puts the power field in one of three states: hidden along with its label, unit and
        /// error; shown read-only with a "no administrative power" label for ElectricCar; or
        /// editable, holding the vehicle's stored value and validated.
        /// </summary>
        public void PowerFieldState(VehicleType vehicleType)
        {
            if (model.ShouldShowAdministrativePowerField(vehicleType))
            {
                this.AdministrativePower.SetVisible(true, false);
                this.TxtPower.SetVisible(true);

                if (vehicleType == VehicleType.ElectricCar)
                {
                    // This localized text is not a number and would not pass EditPowerValidation,
                    // so the error display is cleared right after it is written.
                    this.AdministrativePower.Text = this.model.Localization.GetLocalizedString("vehicle.power.noAdministrativePower");
                    this.AdministrativePower.SetReadOnly(true);
                    this.TxtPowerUnit.SetVisible(false);
                    if (this.EditPowerTextChanged != null)
                    {
                        this.EditPowerTextChanged?.Invoke(false, string.Empty);
                    }
                    else
                    {
                        this.TxtPowerChanged.SetVisible(false);
                    }
                }
                else
                {
                    // Switching back from an electric type restores the vehicle's stored power,
                    // which overwrites whatever the field held before.
                    AdministrativePower.Text = this.model.TryProcessIntToString(this.vehicle.AdministrativePower);
                    this.AdministrativePower.SetReadOnly(false);
                    this.TxtPowerUnit.SetVisible(true);
                    // HasValidAdministrativePower also calls the callback when one is set, so the
                    // callback hears the result here too.
                    this.TxtPowerChanged.SetVisible(!HasValidAdministrativePower());
                }
            }
            else
            {
                this.AdministrativePower.SetVisible(false, false);
                this.TxtPower.SetVisible(false);
                this.TxtPowerUnit.SetVisible(false);
                this.TxtPowerChanged.SetVisible(false);
            }
        }

        public async Task<ValidationResult> TryProcessFrom(
            Action<Action> dispatch,
            bool editMode,
            Guid objectId,
            Dictionary<Guid, string> customFieldsValuesToSaveDic,
            List<CustomFieldValue> selectedCustomFieldValues,
            object activity = null,
            bool saveAndSubmitVehicle = false)
        {
            // The attached-files button stays disabled while the save and sync run, and is
            // re-enabled just before returning.
            ShowVehicleAttachedFilesButton.SetEnabled(false);
            ValidationResult result = await this.model.TryProcessVehicle(
                dispatch,
                this.vehicle,
                this.VehicleName.Text,
                this.VehicleTypeSpinner.SelectedItem,
                this.AdministrativePower.Text,
                this.EditTextDistance.Text,
                this.EditTextDistanceLastYear.Text,
                editMode,
                this.IsElectricVehicleCheckBox.GetSelectedSegementControlValue(),
                customFieldsValuesToSaveDic,
                selectedCustomFieldValues,
                activity,
                saveAndSubmitVehicle);

            // Syncs whether or not the save succeeded.
            await model.Sync(dispatch, activity, false, null, true, false);
            if (result.IsSuccess)
            {
                // The returned Task is not awaited, so the upload can still be running after the
                // button is re-enabled and the result returned.
                SendAttachedFilesInMemory<Vehicle>(dispatch, objectId, saveAndSubmitVehicle, activity);
            }
            ShowVehicleAttachedFilesButton.SetEnabled(true);
            return result;
        }

        /// <summary>
        /// Uploads attachments queued in memory before the object existed on the server. Nothing is
        /// uploaded when saving in submit mode. When offline, a message is shown, and its text
        /// depends on whether the vehicle registration certificate is mandatory in the company
        /// settings.
        /// </summary>
        public async Task SendAttachedFilesInMemory<T>(Action<Action> dispatch, Guid objectId, bool isSavingInSubmitMode,  object activity = 
            null) where T : class, new()
        {
            if (model.HasAttachedFilesInMemory<Vehicle>())
            {
                if (model.Device.GetIsNetworkConnectionAvailable(model.Device.ApplicationContext))
                {
                    if (!isSavingInSubmitMode)
                    {
                        // Each entry is read from the list stored under typeof(T). Its byte array
                        // is wrapped in a new MemoryStream and sent with Item2 and Item5 under
                        // objectId.
                        foreach (Tuple<byte[], string, long, Guid, PhotoSource> litem in ViewModel
                            .NewElementAttachedFilesInMemory[typeof(T)])
                        {
                            await model.AddAttachedFile<Vehicle>(objectId, new MemoryStream(litem.Item1), litem.Item2,
                                litem.Item5);
                        }

                        // A single sync runs after all queued files have been added.
                        await model.Sync(dispatch, activity, false, null, true, false);
                    }
                }
                else
                {
                    if (SettingsHelpers.IsVehicleRegistrationCertificateMandatory(model.CompanySettings))
                    {
                        model.Device.ShowMessage(null,
                            model.Localization.GetLocalizedString("attachedfile.add.offline.vrcMandatory"), activity);
                    }
                    else
                    {
                        model.Device.ShowMessage(null,
                            model.Localization.GetLocalizedString("attachedfile.add.offline.vrcNotMandatory"), activity);
                    }
                }
            }
        }
        
        /// <summary>
        /// Compares only the name, type, power text and creation-year distance. A change to the
        /// last-year distance or the electric flag alone is not passed here.
        /// </summary>
        public bool IsVehicleModified()
        {
            return this.model.IsVehicleModified(
                this.vehicle,
                this.VehicleName.Text,
                this.VehicleTypeSpinner.SelectedItem,
                this.AdministrativePower.Text,
                this.EditTextDistance.Text);
        }

        public void SetIsElectricVehicleCheckBox(bool? isChecked)
        {
            // Null is passed through as-is.
            this.IsElectricVehicleCheckBox.SetChecked(isChecked);
        }

        public bool IsCurrentVehicleUsedInAnyMileageExpense()
        {
            // True only when the vehicle and model exist, the invoice list is non-empty, and at
            // least one invoice not marked Deleted has a Vehicle_Id equal to this vehicle's Id.
            return this.vehicle != null && this.model != null && !this.model.ExtendedInvoices.IsNullOrEmpty() 
                                                               && this.model.ExtendedInvoices.Any(i => i.Vehicle_Id.HasValue 
                                                                                                       && i.Vehicle_Id == this.vehicle.Id && i.SyncState != SyncState.Deleted);
        }
    }
}
