namespace Bratera.Foundations.ImageToolKit
{
    /// <summary>
    /// Resizes images to a given format.
    /// </summary>
    public interface IImageResizer
    {
    }
}
