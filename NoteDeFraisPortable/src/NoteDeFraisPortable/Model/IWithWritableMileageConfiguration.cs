/*
 * Mileage settings held as a writable string, MileageConfigurationsStr. IWithMileageConfiguration
 * adds an Id and GetMileageConfigurations, which returns them as a MileagesConfiguration list.
 */
using Bratera.Service.Common.Model.Mileages;
using Newtonsoft.Json;
using NoteDeFraisPortable.Model;
using System.Collections.Generic;

namespace NoteDeFraisPortable.Model
{
    public interface IWithWritableMileageConfiguration
    {
        string MileageConfigurationsStr { get; set; }
    }

    public interface IWithMileageConfiguration : IWithWritableMileageConfiguration, IWithId
    {
        List<MileagesConfiguration> GetMileageConfigurations();
    }
}
