namespace NoteDeFraisPortable.Model
{
    public partial class ExtendedVehicle
    {
        /// <summary>
        /// Seen as a Vehicle (the forms' item), an extended vehicle is read-only as its own IsReadOnly says.
        /// </summary>
        protected override bool GetIsReadOnly() => IsReadOnly;
    }
}
