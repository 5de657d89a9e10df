// Stand-in for the product's back-end server: vehicles and the mileage amount. A vehicle the app creates and
// submits is kept (with the user's assignment to it) and handed to a manager of the company; its state changes
// as asked. One the app saves and syncs is made the user's the same way, without being handed on. The amount of a
// trip comes from the company's mileage scale for the vehicle's type and power and the distance the vehicle has
// already done that year with the server's expenses. Route distances are not computed (no map service: the user
// types the distance).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bratera.Helpers;
using Bratera.Service;
using Bratera.Service.Common;
using Bratera.Service.Common.Model.Mileages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Mileage;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Vehicles;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("vehicle/createAndSubmitVehicle")]
        private object CreateOrUpdateAndSubmitVehicle(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<UpdateVehicleStateResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var vehicle = call.Json<Vehicle>();
            if (vehicle == null || string.IsNullOrWhiteSpace(vehicle.Name))
                return Fail<UpdateVehicleStateResponse>(ResultCodeEnum.BadRequest, "The vehicle has no name");
            if (vehicle.Id == Guid.Empty)
                vehicle.Id = Guid.NewGuid();
            var held = Store.FindLive("Vehicle", vehicle.Id, user.CompanyId);
            if (held != null && held.UserId != null && held.UserId != user.Id)
                return Fail<UpdateVehicleStateResponse>(ResultCodeEnum.NotManager, "This vehicle is another user's");
            vehicle.Company_Id = user.CompanyId;
            vehicle.IsActive = true;
            vehicle.SyncState = SyncState.Synchronized;
            var item = KeepUsersVehicle(vehicle, user);
            SubmitVehicle(item, user);
            return new UpdateVehicleStateResponse(ResultCodeEnum.Success, null, item.Inner().As<ExtendedVehicle>());
        }

        [Endpoint("vehicle/updateVehicleState")]
        private object UpdateVehicleState(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<UpdateVehicleStateResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var input = call.Json<UpdateVehicleStateInput>();
            var item = input == null ? null : Store.FindLive("Vehicle", input.Id, user.CompanyId);
            if (item == null)
                return Fail<UpdateVehicleStateResponse>(ResultCodeEnum.NotFound, "Unknown vehicle");
            var json = item.Inner();
            var isOwner = item.UserId == null || item.UserId == user.Id;
            var isValidator = IsValidator(item, user, isOwner);
            switch (input.Operation)
            {
                case OperationType.Submit when isOwner:
                    AssignVehicle(item, user);
                    SubmitVehicle(item, user);
                    break;
                case OperationType.Validate when isValidator:
                case OperationType.Approve when isValidator:
                    SetItemState(item, VehicleState.Approved, input.Message);
                    break;
                case OperationType.Reject when isValidator:
                    SetItemState(item, VehicleState.Rejected, input.Message);
                    break;
                case OperationType.Disable when isOwner || isValidator:
                    SetItemState(item, VehicleState.Disabled, input.Message);
                    json["IsActive"] = false;
                    Store.Touch(item);
                    break;
                default:
                    return Fail<UpdateVehicleStateResponse>(ResultCodeEnum.NotManager, "This operation is not allowed on this vehicle");
            }
            return new UpdateVehicleStateResponse(ResultCodeEnum.Success, null, item.Inner().As<ExtendedVehicle>());
        }

        [Endpoint("computeCummulatedDistance")]
        private object ComputeCummulatedDistance(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<ComputesMileagesResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var input = call.Method == "POST" ? call.Json<ComputeMileagesInput>() : new ComputeMileagesInput
            {
                VehicleId = Guid.TryParse(call["vehicleId"], out var vehicleId) ? vehicleId : Guid.Empty,
                Kilometers = decimal.TryParse(call["kilometers"], NumberStyles.Number, CultureInfo.InvariantCulture, out var km) ? km : 0,
                Date = DateTime.TryParse(call["date"], CultureInfo.InvariantCulture, DateTimeStyles.None, out var date) ? date : DateTime.UtcNow,
                InvoiceIdBeingEdited = Guid.TryParse(call["invoiceIdBeingEdited"], out var editedId) ? editedId : (Guid?)null
            };
            var vehicleItem = input == null ? null : Store.FindLive("Vehicle", input.VehicleId, user.CompanyId);
            if (vehicleItem == null)
                return Fail<ComputesMileagesResponse>(ResultCodeEnum.NotFound, "Unknown vehicle");
            var vehicle = vehicleItem.Inner().As<Vehicle>();
            var company = Store.Company(user.CompanyId);
            var year = input.Date.Year;
            var table = MileageHelpers.GetMileageTable(company?.CountryCode, company?.Currency, vehicle.VehicleType, MileageConfigurations(user.CompanyId),
                year, false, out var currency, vehicle.InternalVehicleType);
            if (table?.Configuration == null || table.Configuration.Length == 0)
            {
                Log.WriteLine($"server: no mileage scale for vehicle type {vehicle.VehicleType} of company {company?.Name}");
                return Fail<ComputesMileagesResponse>(ResultCodeEnum.NoDataToDisplay, "No mileage scale for this vehicle");
            }

            // The distance the vehicle already did this year: its owner's other mileage expenses of the year.
            var alreadyDone = Store.OfCompany("Invoice", user.CompanyId)
                .Where(i => i.UserId == (vehicleItem.UserId ?? user.Id) && i.Inner().GuidOf("Vehicle_Id") == input.VehicleId && Guid.Parse(i.Id) != input.InvoiceIdBeingEdited)
                .Where(i => (i.Inner()["DateInvoice"]?.ToObject<DateTime?>() ?? DateTime.MinValue).Year == year)
                .Sum(i => MileageDistance(i.Inner()));
            var rate = RateOf(table, vehicle.AdministrativePower, alreadyDone + input.Kilometers);
            var value = Math.Round(input.Kilometers * rate.Rate, 2);
            currency ??= company?.Currency;
            var details = new MileageEquationDetails();
            details.AddMileageExpressionInfo(input.Kilometers, rate.Rate);
            var equation = string.Format(CultureInfo.InvariantCulture, "({0}km * {1}) = {2} {3}", input.Kilometers, rate.Rate, value, currency);
            return new ComputesMileagesResponse(ResultCodeEnum.Success, null, value, alreadyDone, false, 0, 0, 0, rate.Rate, value, value, currency,
                MileageConfigSourceEnum.FromCompany, mileageTableRateValue: rate.Rate, mileageTableConstantValue: rate.ConstantValue, mileageValueEquationStr: equation,
                usedRates: new List<decimal> { rate.Rate }, distance: input.Kilometers, isByTrip: table.IsByTrip, mileageEquationDetails: details, rateType: table.RateType);
        }

        /// <summary>The route between trip steps: the server is linked to no map service, so it answers that the service is off (the user types the distance).</summary>
        [Endpoint("googleMapsRouteData")]
        private object GoogleMapsRouteData(Call call)
        {
            return call.User == null
                ? Fail<TraceRouteDataResponse>(ResultCodeEnum.InvalidToken, "Session expired")
                : Fail<TraceRouteDataResponse>(ResultCodeEnum.GoogleMapNotActivated, "No map service");
        }

        /// <summary>
        /// The company's mileage scales as the server keeps them for the sync (an item of kind "MileageConfig" whose Data
        /// is the list of MileagesConfiguration, or one of them); none: the country's state scale.
        /// </summary>
        private List<MileagesConfiguration> MileageConfigurations(Guid companyId)
        {
            var item = Store.Items.FirstOrDefault(i => i.Kind == "MileageConfig" && !i.Deleted && i.CompanyId == companyId);
            var data = item?.Data is JValue { Type: JTokenType.String } text ? JToken.Parse((string)text) : item?.Data;
            return data switch
            {
                JArray list => list.ToObject<List<MileagesConfiguration>>(),
                JObject one => new List<MileagesConfiguration> { one.ToObject<MileagesConfiguration>() },
                _ => null
            };
        }

        /// <summary>The rate of the scale for the vehicle's power (the first row whose bound is at or above it, else the last) and the distance of the year.</summary>
        private static MileageRate RateOf(MileageTable table, int power, decimal distance)
        {
            var row = 0;
            while (table.ListOfPowers != null && row < table.ListOfPowers.Length - 1 && row < table.Configuration.Length - 1 && power > table.ListOfPowers[row])
                row++;
            var rates = table.Configuration[row];
            var column = 0;
            while (table.ListOfDistances != null && column < table.ListOfDistances.Length - 1 && column < rates.Length - 1
                   && table.ListOfDistances[column] >= 0 && distance > table.ListOfDistances[column])
                column++;
            return rates[Math.Min(column, rates.Length - 1)];
        }

        /// <summary>The distance of a mileage expense: its mileage details (CategoryExtraDataStr), else its units.</summary>
        private static decimal MileageDistance(JObject invoice)
        {
            try
            {
                var extra = invoice["CategoryExtraDataStr"]?.ToString();
                if (!string.IsNullOrEmpty(extra) && JsonConvert.DeserializeObject<MileageExpenses>(extra) is MileageExpenses mileage && mileage.Distance > 0)
                    return mileage.Distance;
            }
            catch (JsonException)
            {
                // Not mileage details: the units stand for the distance.
            }
            return invoice.DecimalOf("Units");
        }

        /// <summary>
        /// A vehicle the app saves comes by the sync without its kind nor its date: as one it creates and submits, it is
        /// a personal one, created now, and the user's through an assignment.
        /// </summary>
        private void KeepVehiclesSaved(IEnumerable<SyncVehicle> changes, Account user)
        {
            foreach (var change in changes ?? Enumerable.Empty<SyncVehicle>())
            {
                var item = change?.Item == null || change.ChangeType != ChangeType.Add ? null : Store.FindLive("Vehicle", change.Item.Id, user.CompanyId);
                var vehicle = item?.Inner<Vehicle>();
                if (vehicle != null && item.UserId == user.Id && vehicle.InternalVehicleType == InternalVehicleType.None)
                    KeepUsersVehicle(vehicle, user);
            }
        }

        /// <summary>A vehicle a user adds is a personal one (a new one created now), kept, and the user's through an assignment.</summary>
        private Item KeepUsersVehicle(Vehicle vehicle, Account user)
        {
            if (vehicle.InternalVehicleType == InternalVehicleType.None)
                vehicle.InternalVehicleType = InternalVehicleType.Personal;
            if (vehicle.DateCreation == default)
                vehicle.DateCreation = DateTime.UtcNow;
            var item = Store.PutSync("Vehicle", vehicle.Id, user.CompanyId, user.Id, HeldItems.ToJson(vehicle));
            AssignVehicle(item, user);
            return item;
        }

        /// <summary>A vehicle is the user's through an active assignment, which the server makes for the vehicle's owner.</summary>
        private void AssignVehicle(Item vehicle, Account user)
        {
            var vehicleId = Guid.Parse(vehicle.Id);
            if (Store.OfCompany("VehicleAssignment", user.CompanyId).Any(a => a.Inner().GuidOf("Vehicle_Id") == vehicleId && a.Inner().GuidOf("User_Id") == user.Id))
                return;
            // From the day the vehicle was created, open-ended.
            var from = (vehicle.Inner()["DateCreation"]?.ToObject<DateTime?>() ?? DateTime.UtcNow).Date;
            var assignment = new VehicleAssignment { Id = Guid.NewGuid(), Vehicle_Id = vehicleId, User_Id = user.Id, IsActive = true, StartDate = from, EndDate = from.AddYears(100) };
            Store.PutSync("VehicleAssignment", assignment.Id, user.CompanyId, user.Id, HeldItems.ToJson(assignment));
        }

        private void SubmitVehicle(Item vehicle, Account owner)
        {
            var json = vehicle.Inner();
            var validator = Store.ValidatorFor(owner);
            json["State"] = (int)VehicleState.Submitted;
            if (validator != null)
                json["CurrentValidator_Id"] = validator.Id;
            Store.Touch(vehicle);
        }

        /// <summary>Who decides on a vehicle or a budget: the validator it awaits, or any manager but its owner.</summary>
        private static bool IsValidator(Item item, Account user, bool isOwner) =>
            item.Inner().GuidOf("CurrentValidator_Id") == user.Id || (user.IsManager && !isOwner);

        /// <summary>A vehicle's or a budget's new state: no validator awaited any more, the message kept.</summary>
        private void SetItemState<TState>(Item item, TState state, string message) where TState : Enum
        {
            var json = item.Inner();
            json["State"] = Convert.ToInt32(state);
            json.Remove("CurrentValidator_Id");
            json.Remove("CurrentValidatorName");
            if (!string.IsNullOrWhiteSpace(message))
                json["Comments"] = message;
            Store.Touch(item);
        }
    }
}
