using NoteDeFraisPortable.Model;
using System;

namespace Bratera.Mobile
{
    /// <summary>
    /// Data-bound read-only label; the interface name is spelled with a capital L and must be kept
    /// so.
    /// </summary>
    public interface ITextBLock : IView
    {
        /// <summary>
        /// Text to display
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Set the visibility of this text
        /// </summary>
        /// <param name="isVisible"></param>
        void SetVisible(bool isVisible);

        /// <summary>
        /// Set alignement of this text
        /// </summary>
        /// <param name="aligement"></param>
        void SetAlignement(TextAligement aligement);

        /// <summary>
        /// Set margin of the cell containg this textblock
        /// </summary>
        /// <param name="left"></param>
        /// <param name="top"></param>
        /// <param name="right"></param>
        /// <param name="bottom"></param>
        void SetMargin(double left = 0, double top = 0, double right = 0, double bottom = 0);

        /// <summary>
        /// Register a callable when a user on click on the text
        /// </summary>
        void OnTextClicked(Action action);

        /// <summary>
        /// Set this text as read only and disable OnTextClicked delegate
        /// </summary>
        /// <param name="readOnly"></param>
        void SetReadOnly(bool readOnly);

        /// <summary>
        /// Set as a mandatory text (display the * after)
        /// </summary>
        void SetMandatoryIndicator();        
    }
}
