using System.Runtime.Serialization;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class PaymentInstrument
    {
        /// <summary>
        /// The instrument's short code (for example "CB" for the payment card the mileage form picks).
        /// </summary>
        [Column(nameof(Code))]
        [DataMember(IsRequired = false, EmitDefaultValue = false)]
        public string Code { get; set; }
    }
}
