// Stand-in for the product's back-end server: mission orders. An order is kept as the app keeps it, an expense
// of use type MissionOrder in a report of type MissionOrder; saving, submitting (to a manager of the company),
// approving, rejecting or cancelling it changes what the server holds, which the next sync brings. Bookings come
// from travel agencies the server is not linked to: those it holds are the data file's (kind "Booking", Data = the
// Booking, its Mission_Id the order's report).
using System;
using System.Linq;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using Newtonsoft.Json.Linq;
using NoteDeFraisPortable.Model;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("missionOrder/addOrUpdate")]
        private object AddOrUpdateMissionOrder(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var order = call.Json<Invoice>();
            if (order == null || string.IsNullOrWhiteSpace(order.Name))
                return Fail<BaseResponse>(ResultCodeEnum.BadRequest, "The mission order has no name");
            var operation = Enum.TryParse<OperationType>(call["operationType"], true, out var parsed) ? parsed : (OperationType?)null;

            var held = order.Id == Guid.Empty ? null : Store.FindLive("Invoice", order.Id, user.CompanyId);
            var missionId = held?.Inner().GuidOf("Mission_Id") ?? (order.Mission_Id != Guid.Empty ? order.Mission_Id : (Guid?)null);
            var mission = missionId == null ? null : Store.FindLive("Mission", missionId.Value, user.CompanyId);
            var ownerId = held?.UserId ?? mission?.UserId ?? user.Id;
            var isOwner = ownerId == user.Id;
            if (!isOwner && !user.IsManager)
                return Fail<BaseResponse>(ResultCodeEnum.NotManager, "This mission order is another user's");

            if (mission == null)
            {
                var newMission = new Mission(missionId ?? Guid.NewGuid(), order.Name, MissionState.Active, MissionType.MissionOrder, user.CompanyId)
                {
                    IdShort = NextIdShort(user.CompanyId)
                };
                mission = Store.PutSync("Mission", newMission.Id, user.CompanyId, ownerId, HeldItems.ToJson(newMission));
            }
            var missionJson = mission.Inner();
            missionJson["Name"] = order.Name;
            missionJson["Description"] = order.Description;

            // The order's fields as the form sends them, over what the server held.
            if (order.Id == Guid.Empty)
                order.Id = Guid.NewGuid();
            var json = held != null ? held.Inner() : new JObject();
            foreach (var field in HeldItems.ToJson(order).Properties())
                json[field.Name] = field.Value;
            json["Mission_Id"] = Guid.Parse(mission.Id);
            json["UseType"] = (int)InvoiceUseType.MissionOrder;
            json["Owner_Id"] = ownerId;
            if (held == null)
            {
                json["DateCreation"] = DateTime.UtcNow;
                json["State"] = (int)InvoiceState.Validated;
            }
            Store.PutSync("Invoice", order.Id, user.CompanyId, ownerId, json);

            var validatorOrOwner = isOwner || missionJson.GuidOf("CurrentValidator_Id") == user.Id || user.IsManager;
            switch (operation)
            {
                case null:
                case OperationType.None:
                    Store.Touch(mission);
                    break;
                case OperationType.Submit when isOwner:
                    Submit(mission, user);
                    break;
                case OperationType.Approve when validatorOrOwner:
                case OperationType.Validate when validatorOrOwner:
                    SetMissionState(mission, MissionState.Validated, call["comment"]);
                    Store.Touch(mission);
                    break;
                case OperationType.Reject when validatorOrOwner:
                    SetMissionState(mission, MissionState.Rejected, call["comment"]);
                    Store.Touch(mission);
                    break;
                case OperationType.Cancel when isOwner:
                    SetMissionState(mission, MissionState.Canceled, call["comment"]);
                    Store.Touch(mission);
                    break;
                default:
                    return Fail<BaseResponse>(ResultCodeEnum.NotManager, "This operation is not allowed on this mission order");
            }
            return new BaseResponse(ResultCodeEnum.Success);
        }

        [Endpoint("missionsOrderDetails")]
        private object GetMissionOrderDetails(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse<ExtendedInvoice>>(ResultCodeEnum.InvalidToken, "Session expired");
            // The app asks by the order's report id (or the order's own id).
            var id = Guid.TryParse(call["missionOrderId"], out var parsed) ? parsed : Guid.Empty;
            var mission = Store.FindLive("Mission", id, user.CompanyId);
            var order = mission != null ? MissionOrderDetailsOf(mission) : Store.FindLive("Invoice", id, user.CompanyId);
            if (order == null || (order.UserId != user.Id && !user.IsManager))
                return Fail<BaseResponse<ExtendedInvoice>>(ResultCodeEnum.NotFound, "Unknown mission order");
            return new BaseResponse<ExtendedInvoice>(ResultCodeEnum.Success, null, null, Store.ExtendedInvoice(order, user));
        }

        [Endpoint("bookings/paging")]
        private object GetBookingsList(Call call)
        {
            if (call.User == null)
                return Fail<ListAndPagesCountResponse<ExtendedBooking>>(ResultCodeEnum.InvalidToken, "Session expired");
            // The user's bookings, or only those of the mission order asked for (by its report's id).
            var missionOrderId = call.Json<BookingFilters>()?.MissionOrderId;
            var bookings = Store.Of("Booking", call.User).Select(i => i.As<ExtendedBooking>())
                .Where(b => missionOrderId == null || b.Mission_Id == missionOrderId).OrderBy(b => b.StartDate).ToList();
            return new ListAndPagesCountResponse<ExtendedBooking>(ResultCodeEnum.Success, null, bookings, 1, bookings.Count);
        }

        /// <summary>The order itself: the expense of use type MissionOrder in the order's report.</summary>
        private Item MissionOrderDetailsOf(Item mission) =>
            Store.InvoicesOfMission(mission.CompanyId, Guid.Parse(mission.Id)).FirstOrDefault(i => i.Inner().IntOf("UseType") == (int)InvoiceUseType.MissionOrder)
            ?? Store.InvoicesOfMission(mission.CompanyId, Guid.Parse(mission.Id)).FirstOrDefault();
    }
}
