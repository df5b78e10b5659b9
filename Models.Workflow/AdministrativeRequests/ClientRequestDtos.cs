/*
 * Declares a client master request that adds nothing to WfMasterRequestDto.
 */
namespace Models.Workflow.ClientRequests
{
    public class WfClientMasterRequestDto : WfMasterRequestDto { }
}
