/*
 * Image view set from a key; unlike its siblings, not an IView.
 */
using Bratera.Mobile;

namespace Bratera.Mobile
{
    public interface IImageView
    {
        void SetImage(string experienceKey);

        void SetVisible(bool isVisible);
    }
}
