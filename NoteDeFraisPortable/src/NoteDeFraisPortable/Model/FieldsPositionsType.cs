/*
 * Records the position of one invoice field within a given form type. The only constructor
 * requires all three values.
 */
using System.Runtime.Serialization;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
	public class FieldsPositionsType
    {
	    public FieldsPositionsType(InvoiceFieldEnum invoiceField, int pos, FormTypeEnum formType)
	    {
		    FieldName = invoiceField;
		    FieldPosition = pos;
		    FieldType = formType;
	    }
	    
	    [DataMember]
	    public InvoiceFieldEnum FieldName { get; set; }
	    
	    [DataMember]
	    public int FieldPosition { get; set; }
	    
	    [DataMember]
	    public FormTypeEnum FieldType { get; set; }
    }
}
