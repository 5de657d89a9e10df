/*
 * Lets a fragment be told to run its resume work through one parameterless call.
 */
namespace com.quadevo.bratera
{
    public interface IPerdiemFragmentsLifecycle
    {
        void OnResumeFragment();
    }
}
