/*
 * Identified object holding relaunch validator settings as one string,
 * RelaunchValidatorsConfigurationStr.
 */
using Bratera.Service.Common;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Model
{
    public interface IWithRelaunchConfiguration : IWithId
    {
        string RelaunchValidatorsConfigurationStr { get; set; }
    }
}
