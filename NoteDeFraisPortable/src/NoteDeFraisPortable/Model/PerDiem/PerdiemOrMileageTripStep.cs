
/*
 * Wraps a trip step with a title and a position, which SetTripStepInfo updates together.
 * IsValidTripStep is true only when the step has a non-empty map address, so a null step or null
 * map data counts as invalid.
 */
namespace NoteDeFraisPortable.Model.PerDiem
{
    public class PerdiemOrMileageTripStep
    {
        public string Title { get; set; }

        public TripStepPostionEnum TripStepPosition { get; set; }

        public TripStep TripStep { get; set; }

        public PerdiemOrMileageTripStep(string title, TripStepPostionEnum tripStepPostion, TripStep tripStep)
        {
            this.Title = title;
            this.TripStepPosition = tripStepPostion;
            this.TripStep = tripStep;
        }

        public PerdiemOrMileageTripStep()
        {
            
        }

        public void SetTripStepInfo(TripStepPostionEnum position, string title)
        {
            this.TripStepPosition = position;
            this.Title = title;
            
        }

        public bool IsValidTripStep()
        {
            return !string.IsNullOrEmpty(this.TripStep?.GoogleMapsData?.Address);
        }
    }
}
