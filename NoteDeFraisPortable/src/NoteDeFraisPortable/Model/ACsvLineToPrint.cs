using System;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
	/// <summary>
	/// Optional members are left out of the payload while false or null, and read back with those
	/// defaults.
	/// </summary>
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class ACsvLineToPrint
	{	
		/// <summary>
		/// Type de ligne CSV à imprimer
		/// </summary>
		[DataMember]
		public CsvLineToPrintType CsvLineType { get; protected set; }
		
		/// <summary>
		/// Précise si les lignes avec O ou N devront être effacée si elle n'ont pas de valeur
		/// </summary>
		[DataMember(IsRequired = false,EmitDefaultValue = false)]
		public bool ShouldDeleteIfEmpty { get; protected set; }	
		
		/// <summary>
		/// Si on ne doit pas suppprimer les lignes de 0% TVA c'est ici
		/// </summary>
		[DataMember(IsRequired = false,EmitDefaultValue = false)]
		public bool ShouldKeepZeroVatValues { get; protected set; }
		
		/// <summary>
		/// Précise si la ligne ne doit s'appliquer qu'aux collaborateurs et pas aux mission
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public bool OnlyCoworkers { get; protected set; }
		
		/// <summary>
		/// Index pour l'ordre d'apparition des lignes
		/// </summary>
		[DataMember(IsRequired = false,EmitDefaultValue = false)]
		public int? Index { get; protected set; }
	}
}
