namespace NoteDeFraisPortable.Device
{
    /// <summary>
    /// The last position the device reported.
    /// </summary>
    public class LastKnownLocation
    {
    }
}
