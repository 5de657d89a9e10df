/*
 * Immutable pair describing a field as a character span: its first column and character count,
 * both set only by the constructor.
 */
namespace Bratera.Service.Common.Import
{
    public class FieldCharDefinition
    {
        public FieldCharDefinition(int firstColumnInField, int nbCharInField)
        {
            FirstColumnInField = firstColumnInField;
            NbCharInField = nbCharInField;
        }

        public int FirstColumnInField { get; private set; }
        public int NbCharInField { get; private set; }
    }
}
