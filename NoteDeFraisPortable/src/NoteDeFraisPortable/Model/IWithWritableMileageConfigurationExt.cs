/*
 * Stores a list of mileage configurations on an item as JSON in MileageConfigurationsStr; a null
 * list sets the string to null.
 */
using System.Collections.Generic;
using Bratera.Service.Common.Model.Mileages;
using NoteDeFraisPortable.Helpers;

namespace NoteDeFraisPortable.Model
{
  public static class IWithWritableMileageConfigurationExt
  {
    public static void SetMileageConfigurations(this IWithWritableMileageConfiguration item, List<MileagesConfiguration> mileageConfiguration)
    {
      item.MileageConfigurationsStr = mileageConfiguration?.ToSerializedString(SerializationType.JSON);
    }
  }
}
