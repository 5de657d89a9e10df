namespace NoteDeFraisPortable.Model.Integrations.Imports
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a validation error on a field
    /// </summary>
    public class FieldValidationError
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldValidationError"/> class.
        /// </summary>
        public FieldValidationError()
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldValidationError"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="columnIndexes">The column index.</param>
        public FieldValidationError(string errorMessage, IEnumerable<int> columnIndexes, ColumnValidationType errorType = ColumnValidationType.Warning)
        {
            this.ErrorMessage = errorMessage;
            this.ColumnIndexes = columnIndexes;
            this.ErrorType = errorType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FieldValidationError"/> class.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="columnIndexes">The column index.</param>
        public FieldValidationError(string errorMessage, IEnumerable<int> columnIndexes, bool isMandatroyField)
        {
            this.ErrorMessage = errorMessage;
            this.ColumnIndexes = columnIndexes;
            // Mandatory fields produce blocking errors, all others only warnings.
            this.ErrorType = isMandatroyField ? ColumnValidationType.Blocking : ColumnValidationType.Warning;
        }

        public string ErrorMessage { get; set; }

        public IEnumerable<int> ColumnIndexes { get; set; }
        public ColumnValidationType ErrorType { get; set; }
    }
}
