using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class ExtendedVehicle
    {
        /// <summary>
        /// The stored vehicle this extended one shows.
        /// </summary>
        [Ignore]
        public Vehicle Base => this;
    }
}
