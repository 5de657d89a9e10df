using System.Collections.Generic;
using System.Linq;
using SQLite.Net.Attributes;

namespace NoteDeFraisPortable.Model
{
    public partial class ExtendedMission
    {
        /// <summary>
        /// One of the report's expenses has local changes not yet confirmed by the server.
        /// </summary>
        [Ignore]
        public bool IsSyncInProgress { get; set; }

        /// <summary>
        /// The report's tags, kept as those of its expenses.
        /// </summary>
        [Ignore]
        public TaggableEntityPolicy InternalTaggableEntityPolicy => new TaggableEntityPolicy(this);

        public class TaggableEntityPolicy
        {
            private readonly ExtendedMission mission;

            public TaggableEntityPolicy(ExtendedMission mission)
            {
                this.mission = mission;
            }

            /// <summary>
            /// After an expense's tags changed: the report's tags become those of its expenses.
            /// </summary>
            public void ToggleAssignedTags(List<Tag> tags)
            {
                mission.Tags = mission.InvoiceList?.Where(i => i.Tags != null).SelectMany(i => i.Tags)
                    .GroupBy(t => t.Id).Select(g => g.First()).ToList();
            }

            /// <summary>
            /// The given tags join the report's tags (those it lacks).
            /// </summary>
            public void UpdateAssignedTags(List<Tag> tags)
            {
                if (tags == null)
                    return;
                mission.Tags = mission.Tags ?? new List<Tag>();
                mission.Tags.AddRange(tags.Where(t => t != null && !mission.Tags.Any(known => known.Id == t.Id)));
            }
        }
    }
}
