/*
 * Declares the three operations a virtual-card screen needs: checking attached files, deciding
 * whether the attach button shows, and sending a budget request.
 */
using System.Threading.Tasks;
using Bratera.Service;
using NoteDeFraisPortable.WebService.Card;

namespace XamlForms
{
    public interface IVirtualCardsManager
    {
        bool ValidAttachedFiles();

        bool ShouldShowAttachedFilesButton();

        Task<BaseResponse> DoValidateOrRequestOrEditVirtualCard(BudgetAddOrUpdateInput budgetAddOrUpdateInput);
    }
}
