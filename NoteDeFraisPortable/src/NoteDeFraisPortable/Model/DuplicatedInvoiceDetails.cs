/*
 * Declares a data contract type with no serialized members.
 */
using System;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class DuplicatedInvoiceDetails
    {
    }
}
