/*
 * Nullable SubStatusEnum, so an object may carry no sub-status.
 */
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    public interface IWithSubStatus
    {
        SubStatusEnum? SubStatus { get; set; }
    }
}
