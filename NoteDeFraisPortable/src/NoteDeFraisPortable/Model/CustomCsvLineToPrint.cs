/*
 * Describes one custom CSV line to print, with an optional list of line elements acting as its
 * condition, on top of the shared print flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service.Common;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
	[DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
	public class CustomCsvLineToPrint : ACsvLineToPrint
	{		
		/// <summary>
		/// Condition sur la ligne pour pouvoir faire la ligne custom
		/// Contient les elements de la ligne
		/// </summary>
		[DataMember(IsRequired = false, EmitDefaultValue = false)]
		public List<String> LineCondition { get; private set; }	

		/// <summary>
		/// By default the line is deleted when empty and zero-VAT lines are not kept; a null
		/// lineCondition or index stays null and, with EmitDefaultValue false, is omitted when
		/// serialized.
		/// </summary>
		public CustomCsvLineToPrint(CsvLineToPrintType csvLineType, bool deleteIfEmpty=true, bool onlyCoworkers = false, List<string> lineCondition = null, int? index = null, bool shouldKeepZeroVatValues = false)
		{
			CsvLineType = csvLineType;
			ShouldDeleteIfEmpty = deleteIfEmpty;
			OnlyCoworkers = onlyCoworkers;
			Index = index;
			LineCondition = lineCondition;
			ShouldKeepZeroVatValues = shouldKeepZeroVatValues;
		}
	}
}
