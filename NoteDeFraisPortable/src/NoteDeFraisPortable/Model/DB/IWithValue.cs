namespace NoteDeFraisPortable.Model.DB
{
    // This interface is intended to be implemented by all the models
    // that must provide a value which can be read and displayed by the app.
    public interface IWithValue
    {
        /// <summary>
        /// GetValue is used by the app to read the value which can be used for computing a sum or an average.
        /// </summary>
        decimal GetValue();
    }
}
