using System.Collections.Generic;

namespace Models.Workflow
{
    public class WfTrackDto
    {
        public int TrackCode { get; set; }
        public string Name { get; set; }
        public int? RequestTypeCode { get; set; }
        public List<WfTrackLevelDto> WfTrackLevels { get; set; }
    }

    public class WfTrackLevelDto
    {
        public int LevelNo { get; set; }
        public int UserCode { get; set; }
        /// <summary>The level is passed over because the requester is one of its approvers.</summary>
        public bool IsSkipped { get; set; }
    }
}
