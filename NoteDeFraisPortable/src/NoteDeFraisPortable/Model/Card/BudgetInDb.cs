/*
 * Declares budgets as a kind of VirtualCardInDb with no members of their own.
 */
namespace NoteDeFraisPortable.Model.Card
{
    public class BudgetInDb : VirtualCardInDb
    {
        public BudgetInDb() : base()
        {
            
        }
    }
}
