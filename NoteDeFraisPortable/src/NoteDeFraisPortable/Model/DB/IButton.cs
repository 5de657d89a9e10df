/*
 * Abstracts a button: a title, enabled and hidden setters, and a parameterless TouchUp event.
 */
namespace NoteDeFraisPortable.Model.DB
{
    public interface IButton
    {
        void SetEnabled(bool isEnabled);
        void SetHidden(bool isHidden);
        string Title { get; set; }
        event IButtonTouchUp TouchUp;
    }
    public delegate void IButtonTouchUp();
}
