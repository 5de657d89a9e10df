using NoteDeFraisPortable.Model;

namespace Bratera.Mobile
{
    /// <summary>
    /// Parameterless delegates, so handlers must read Text or the state from the textbox
    /// themselves.
    /// </summary>
    public delegate void ITextBoxTextChanged();
    public delegate void ITextBoxTextClicked();
    /// <summary>
    /// Receives the new focus state: true when the box gains focus.
    /// </summary>
    public delegate void ITextBoxTextFocusChanged(bool isFocused);
    public delegate void ITextBoxVisibilityChanged(bool isVisible);

    public interface ITextBox : IView
    {
        /// <summary>
        /// When text has changed
        /// </summary>
        event ITextBoxTextChanged TextChanged;

        /// <summary>
        /// When text has been clicked (to open calculator or if readonly)
        /// </summary>
        event ITextBoxTextClicked TextClicked;

        /// <summary>
        /// When focus has changed
        /// </summary>
        event ITextBoxTextFocusChanged FocusChanged;

        /// <summary>
        /// When textbox visibility changed
        /// </summary>
        event ITextBoxVisibilityChanged VisiblityChanged;

        /// <summary>
        /// Indicates if the view has focus
        /// </summary>
        bool IsFocused { get; set; }

        /// <summary>
        /// Is textbox visitle
        /// </summary>
        bool IsVisible { get; }

        /// <summary>
        /// Text display in textbox
        /// </summary>
        string Text { get; set; }
        
        /// <summary>
        /// Display a placeholder text
        /// </summary>
        string Hint { get; set; }

        /// <summary>
        /// Bool to skip textchanged event in Xamarin as it can be confused to enter textChanged and Focus changed event if occurs at the same time.
        /// </summary>
        bool ShouldSkipTextChangedEvent { get; set; }

        /// <summary>
        /// Set the validity state of this text editor
        /// </summary>
        /// <param name="textBoxValidity"></param>
        void SetValid(TextBoxValidity textBoxValidity);

        /// <summary>
        /// Set this text editor readonly for user.
        /// Readonly set a grey background to the textbox, so each control must call this function when readonly state is set.
        /// </summary>
        /// <param name="readOnly"></param>
        void SetReadOnly(bool readOnly);

        /// <summary>
        /// Get right now readonly state
        /// </summary>
        /// <returns></returns>
        bool GetReadOnly();

        /// <summary>
        /// In the toolkit we can put back the textbox to visible, the api
        /// manager keep the reference of the textbox.
        /// Make visible or not the textbox
        /// </summary>
        /// <param name="isVisible"></param>
        /// <param name="shouldHideContainerLayout"> Set of textboxes may be contained by the same container. If it's the case then set this to true. </param>
        void SetVisible(bool isVisible, bool shouldHideContainerLayout = false);

        /// <summary>
        /// Define type class that can be numeric or text and so on, use this to choose what type of keyboard to display and what textbox formatter to use
        /// </summary>
        /// <param name="fieldType"></param>
        void SetInputType(FieldTypeEnum fieldType);
    }

    /// <summary>
    /// Numeric values are fixed: Valid is 0, Warning 1 and Error 3, and 2 is unused; keep them if
    /// the values are stored or compared.
    /// </summary>
    public enum TextBoxValidity
    {
        /// <summary>
        /// Nothing to set, as valid is the default state
        /// </summary>
        Valid,

        /// <summary>
        /// Shown state between Valid and Error.
        /// </summary>
        Warning,

        Error = 3,
        Mandatory,
        Editable,
        NonEditable
    }
}
