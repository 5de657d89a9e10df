namespace NoteDeFraisPortable.Model
{
    /// <summary>
    /// Progress of the ViewModel's loading: the step just done, as a count out of the number of steps.
    /// </summary>
    public class ViewModelLoadingProgress
    {
        public ViewModelLoadingProgress(string stepName, int stepsCount, int step = 0)
        {
            StepName = stepName;
            StepsCount = stepsCount;
            Step = step;
        }

        public string StepName { get; }

        public int StepsCount { get; }

        public int Step { get; }

        public ViewModelLoadingProgress Next()
        {
            return new ViewModelLoadingProgress(StepName, StepsCount, Step + 1);
        }
    }
}
