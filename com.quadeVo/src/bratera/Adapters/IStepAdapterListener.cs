/*
 * Declares callbacks that step and daily-allowance lists call on their host. StepAdapter calls the
 * IStepAdapterListener members with the row position read from the tapped view's Tag, and it
 * awaits TryDeleteStep.
 */
using System.Threading.Tasks;

namespace com.quadevo.bratera.Adapters
{
    public interface IStepAdapterListener
    {
        void TryAddStep(int position);

        Task TryDeleteStep(int position);

        void SetStepPlace(int position);

        void SetStepDate(int position);

        void SetCountry(int position);
    }

    public interface IDailyAllowanceAdapterListener
    {
        void ScrollToPosition(int position);

        void ToggleEditMode(bool enabled);
    }
}
