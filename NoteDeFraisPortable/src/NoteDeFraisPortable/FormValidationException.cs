using System;

namespace NoteDeFraisPortable
{
    /// <summary>
    /// An exception for a form data validation error, with dedicated title and message
    /// </summary>
    public class FormValidationException : Exception
    {
        /// <summary>
        /// The message goes to the base exception; the title is kept apart for display alongside
        /// it.
        /// </summary>
        public FormValidationException(string message, string title) : base(message)
        {
            Title = title;
        }

        public string Title { get; set; }
    }
}
