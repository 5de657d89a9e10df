// Stand-in for the product's back-end server: payment cards and budgets. The server issues no card (that is the
// card provider's work): asking for the user's card answers that there is none. A budget (virtual card) an
// employee requests is kept as the sync keeps virtual cards (kind "VirtualCard", Data = SyncVirtualCard), waiting
// for a manager of the company, and listed: the user's own, or the company's for a manager. Its validator approves
// or rejects it (the message kept), its owner or validator disables it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;
using NoteDeFraisPortable.Model.Payment;
using NoteDeFraisPortable.WebService;
using NoteDeFraisPortable.WebService.Card;

namespace BrateraServer
{
    public sealed partial class Server
    {
        [Endpoint("payment/brateraCard")]
        private object GetBrateraCardByUserId(Call call)
        {
            // A plain BaseResponse: BaseResponse<BrateraCard> has no MessagePack form (BrateraCard's Currency twice), so
            // the client reads this answer as its failure, with no card.
            if (call.User == null)
                return Fail<BaseResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            return Fail<BaseResponse>(ResultCodeEnum.BrateraCardNotFound, "No card");
        }

        [Endpoint("payments/budgets/paging")]
        [Endpoint("listCompanyVirtualCards/paging")]
        private object ListBudgets(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<ListAndPagesCountResponse<ExtendedVirtualCard>>(ResultCodeEnum.InvalidToken, "Session expired");
            var filters = call.Json<BudgetFilters>();
            var asManager = user.IsManager && string.Equals(call["userFunction"], nameof(UserFunction.Manager), StringComparison.OrdinalIgnoreCase);
            var cards = Store.OfCompany("VirtualCard", user.CompanyId)
                .Where(i => asManager || i.UserId == user.Id)
                .Select(i => Budget(i, user))
                .Where(c => filters?.BringOnlyVirtualCardsToValidate != true || (c.State == CardState.PendingApproval && c.CurrentValidator_Id == user.Id))
                .Where(c => filters?.VirtualCardStates == null || filters.VirtualCardStates.Count == 0 || filters.VirtualCardStates.Contains(c.State))
                .Where(c => filters?.User_Id == null || c.User_Id == filters.User_Id)
                .OrderByDescending(c => c.CreationDate)
                .ToList();
            var page = int.TryParse(call["page"], out var p) && p > 0 ? p : 1;
            var pageSize = int.TryParse(call["pageSize"], out var s) && s > 0 ? s : (int?)null;
            var list = pageSize == null ? cards : cards.Skip((page - 1) * pageSize.Value).Take(pageSize.Value).ToList();
            return new ListAndPagesCountResponse<ExtendedVirtualCard>(ResultCodeEnum.Success, null, list,
                pageSize == null ? 1 : (cards.Count + pageSize.Value - 1) / pageSize.Value, cards.Count);
        }

        [Endpoint("payment/budget")]
        private object GetBudgetById(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse<ExtendedVirtualCard>>(ResultCodeEnum.InvalidToken, "Session expired");
            var item = Guid.TryParse(call["budgetId"], out var id) ? Store.FindLive("VirtualCard", id, user.CompanyId) : null;
            if (item == null || (item.UserId != user.Id && !user.IsManager))
                return Fail<BaseResponse<ExtendedVirtualCard>>(ResultCodeEnum.NotFound, "Unknown budget");
            return new BaseResponse<ExtendedVirtualCard>(ResultCodeEnum.Success, null, null, Budget(item, user));
        }

        [Endpoint("payment/budget/addOrUpdate")]
        private object AddOrUpdateBudget(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<BaseResponse<ExtendedVirtualCard>>(ResultCodeEnum.InvalidToken, "Session expired");
            var input = call.Json<BudgetAddOrUpdateInput>();
            if (input == null || string.IsNullOrWhiteSpace(input.Name) || input.Amount <= 0)
                return Fail<BaseResponse<ExtendedVirtualCard>>(ResultCodeEnum.BadRequest, "A budget needs a name and an amount");
            var held = input.Id == null ? null : Store.FindLive("VirtualCard", input.Id.Value, user.CompanyId);
            if (input.Id != null && held == null)
                return Fail<BaseResponse<ExtendedVirtualCard>>(ResultCodeEnum.NotFound, "Unknown budget");
            if (held != null && held.UserId != user.Id && !user.IsManager)
                return Fail<BaseResponse<ExtendedVirtualCard>>(ResultCodeEnum.NotManager, "This budget is another user's");

            var card = held?.Inner<VirtualCard>() ?? new VirtualCard { Id = Guid.NewGuid(), User_Id = user.Id, Company_Id = user.CompanyId, State = CardState.PendingApproval };
            card.Name = input.Name;
            card.Description = input.Description;
            card.Amount = input.Amount;
            card.Currency = input.Currency ?? Store.Company(user.CompanyId)?.Currency;
            card.Project_Id = input.Project_Id;
            card.CustomFieldsStr = input.CustomFieldsStr;
            card.BudgetType = input.BudgetType;
            card.ActivationDate = input.ActivationDate ?? card.ActivationDate;
            if (input.CardType != null)
                card.CardType = input.CardType.Value;
            if (DateTime.TryParse(input.ExpirationDate, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out var expiration))
                card.ExpirationDate = expiration;
            if (held == null)
            {
                var validator = Store.ValidatorFor(user);
                card.CurrentValidator_Id = validator?.Id;
                card.CurrentValidatorName = validator.FullName();
            }
            var item = Store.PutSync("VirtualCard", card.Id, user.CompanyId, held?.UserId ?? user.Id, HeldItems.ToJson(card));
            return new BaseResponse<ExtendedVirtualCard>(ResultCodeEnum.Success, null, null, Budget(item, user));
        }

        [Endpoint("virtualCard/updateVirtualCardState")]
        private object UpdateVirtualCardState(Call call)
        {
            var user = call.User;
            if (user == null)
                return Fail<UpdateVirtualCardStateResponse>(ResultCodeEnum.InvalidToken, "Session expired");
            var input = call.Json<UpdateCardStateInput>();
            var item = input == null ? null : Store.FindLive("VirtualCard", input.Id, user.CompanyId);
            if (item == null)
                return Fail<UpdateVirtualCardStateResponse>(ResultCodeEnum.NotFound, "Unknown budget");
            var isOwner = item.UserId == user.Id;
            var isValidator = IsValidator(item, user, isOwner);
            switch (input.Operation)
            {
                case OperationType.Approve when isValidator:
                    SetItemState(item, CardState.Approved, input.Message);
                    break;
                case OperationType.Reject when isValidator:
                    SetItemState(item, CardState.Rejected, input.Message);
                    break;
                case OperationType.Disable when isOwner || isValidator:
                    SetItemState(item, CardState.Disabled, input.Message);
                    break;
                default:
                    return Fail<UpdateVirtualCardStateResponse>(ResultCodeEnum.NotManager, "This operation is not allowed on this budget");
            }
            return new UpdateVirtualCardStateResponse(ResultCodeEnum.Success, null, Budget(item, user));
        }

        /// <summary>A kept budget as the app lists it, with who asked for it and what the caller may do with it.</summary>
        private ExtendedVirtualCard Budget(Item item, Account caller)
        {
            var card = item.Inner().As<ExtendedVirtualCard>();
            card.Id = Guid.Parse(item.Id);
            card.RequesterFullName = Store.Owner(item).FullName();
            card.CallerCanUpdateState = card.CurrentValidator_Id == caller.Id;
            card.CallerCanUpdateVirtualCard = item.UserId == caller.Id && card.State == CardState.PendingApproval;
            return card;
        }
    }
}
