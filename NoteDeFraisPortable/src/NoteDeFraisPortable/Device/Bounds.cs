namespace NoteDeFraisPortable.Device
{
    /// <summary>
    /// The visible part of the screen, as the device reports it when it changes.
    /// </summary>
    public class Bounds
    {
    }
}
