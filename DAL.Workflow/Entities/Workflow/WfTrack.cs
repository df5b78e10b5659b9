/*
 * Holds the request statuses and the tracks requests are signed along. A track lists its levels,
 * each naming the approver for one LevelNo. A track with no request type serves as the default.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace DAL.Workflow.Entities
{
    public class WfRequestStatus
    {
        /// <summary>
        /// Status codes are supplied rather than generated, which lets them line up with the
        /// WfRequestStatusCode enum values 1 to 4.
        /// </summary>
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int WfRequestStatusCode { get; set; }
        public string Name { get; set; }
        public string ArabicName { get; set; }
    }

    /// <summary>The levels a request is signed along; RequestTypeCode null marks the default track.</summary>
    public class WfTrack
    {
        public int TrackCode { get; set; }
        public string Name { get; set; }
        public int? RequestTypeCode { get; set; }
        public List<WfTrackLevel> WfTrackLevels { get; set; } = new List<WfTrackLevel>();
    }

    public class WfTrackLevel
    {
        public int WfTrackLevelId { get; set; }
        public int TrackCode { get; set; }
        public int LevelNo { get; set; }
        /// <summary>The approver's user code.</summary>
        public int UserCode { get; set; }
    }
}
