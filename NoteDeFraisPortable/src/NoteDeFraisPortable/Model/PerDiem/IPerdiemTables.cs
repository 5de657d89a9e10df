/*
 * Lookup tables for per-diem calculation: lists keyed by string or by decimal distance, plus one
 * single FRPublicSector2006 configuration object.
 */
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model.PerDiem
{
	public interface IPerdiemTables
	{
		Dictionary<string, List<PerDiemTable>> PerDiemConfigurationDictionary { get; }
		Dictionary<decimal, List<PerDiemDistanceMatrixConfig>> PerDiemConfigurationDistanceDictionary { get; }
		Dictionary<string, List<IEGPerdiemConfig>> IEGPerDiemConfigurationDictionary { get; }
		FRPublicSectorPerdiemConfig PerDiemFRPublicSector2006Configuration { get;  }
	}
}
