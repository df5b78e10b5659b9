/*
 * A single async call that answers a FingerAreaEmployeePrepareSignatureDto for the given id.
 */
using Models.Workflow.AttendanceRequests.Dto;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices.AttendanceRequests
{
    public interface IFingerAreaEmployeeAppService
    {
        Task<FingerAreaEmployeePrepareSignatureDto> GetPrepareForSignatureSave(int id);
    }
}
