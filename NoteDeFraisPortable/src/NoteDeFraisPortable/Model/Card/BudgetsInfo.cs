/*
 * Carries a message and a CardState for budgets as a serializable data contract in which both
 * properties are data members. The parameterless constructor leaves both unset.
 */
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model.Card
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class BudgetsInfo
    {
        public BudgetsInfo()
        {
        }

        public BudgetsInfo(string message, CardState budgetsState)
        {
            Message = message;
            BudgetsState = budgetsState;
        }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public CardState BudgetsState { get; set; }
    }
}
