using System.Text.Json.Serialization;

namespace Models.Workflow
{
    /// <summary>
    /// The target request's fields: its routes post the master request DTO itself. Left out of
    /// the answers while null, so the other kinds' answers keep their shape.
    /// </summary>
    public partial class WfMasterRequestDto
    {
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? MeasureCategoryCode { get; set; }
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public int? AchievementStatusCode { get; set; }
    }
}
