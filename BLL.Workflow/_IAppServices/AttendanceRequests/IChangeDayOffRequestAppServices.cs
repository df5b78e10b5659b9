using DAL.Workflow;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

// The change-day-off controllers name this namespace as spelled.
namespace BLL.Workflow._IAppServices.AttendanceRrequests
{
    public interface IChangeDayOffRequestAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        PagingResult<ChangeDayoffRequestDto> GetAll(RequestSearchDto search);
        /// <summary>The request with its names and its signatures in level order.</summary>
        ChangeDayoffRequestDto GetDetails(long id);
        ChangeDayoffRequestDto GetById(long id);
        /// <summary>Id 0 saves a new request, another id updates that request.</summary>
        void SaveChangeDayOffRequest(ChangeDayoffRequestDto value, long id);
        void Remove(long id, long actionBy);
        void CancelRequest(long id, long actionBy, DateTime actionDate);
    }

    public interface IChangeDayOffRequestSignatureAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        ChangeDayoffRequestSignatureDto GetSignatureById(int id);
        Task<List<ChangeDayoffRequestSignatureDto>> GetChangeDayOffRequestSignatures(long requestId);
        /// <summary>The requests waiting at their current level for search.SrchUserId.</summary>
        PagingResult<ChangeDayoffRequestDto> GetRequestSignaturesByUser(RequestSearchDto search);
        /// <summary>The signatures given on the requests of search.EmployeeCode, newest first.</summary>
        PagingResult<ChangeDayoffRequestSignatureDto> GetRequestHistoryForEmployee(RequestSearchDto search);
        void SaveSignature(ChangeDayoffRequestSignatureDto value);
    }
}
