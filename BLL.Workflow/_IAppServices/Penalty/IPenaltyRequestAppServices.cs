using DAL.Workflow;
using DAL.Workflow.Models;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices.AdministrativeRequests
{
    /// <summary>The calls of PenaltyRequestController.</summary>
    public interface IPenaltyRequestAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        PagingResult<PenaltyRequestDto> GetAll(RequestSearchDto search);
        Task<PenaltyRequestDto> GetDetailsWithNav(long id);
        PenaltyRequestWithDiscountCust GetDetailsWithDiscountNav(long id);
        Task<PenaltyRequestDto> GetById(long id);
        /// <summary>Creates the request when id is 0, else edits request id.</summary>
        Task SavePenaltyRequest(PenaltyRequestDto value, int id = 0);
        Task Remove(long id, long actionBy);
        void CancelRequest(long id, long actionBy, DateTime actionDate);
        /// <summary>The discount days of the employee's penalties in the month of the given request.</summary>
        decimal GetPenalitesDaysCountPerMonth(int employeeCode, int penaltyRequestCode);
        /// <summary>The track a request of that type by that employee takes, the employee's own levels marked skipped.</summary>
        WfTrackDto GetSkippableMainTrack(int employeeCode, int requestTypeCode);
        /// <summary>Whether the discount given is the one the penalty allows for that repeat type.</summary>
        bool CheckDiscount(decimal? discountByDay, decimal? discountByValue, short? penaltyCode, int? penaltyRepeatType);
        /// <summary>How many times the employee had this penalty before the date in its year, other requests only.</summary>
        int PenaltyRepeat(int penaltyRequestCode, DateTime penaltyDate, short penaltyCode, int employeeCode);
        /// <summary>The employee's penalties, narrowed by month (period) and year when given.</summary>
        List<EmployeePenaltyHistoryModel> GetEmployeePenaltyHistory(int employeeCode, byte? period, short? year);
    }

    /// <summary>The calls of PenaltyRequestSignatureController.</summary>
    public interface IPenaltyRequestSignaturesAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        PenaltyRequestSignatureDto GetSignatureById(int id);
        Task<List<PenaltyRequestSignatureDto>> GetPenaltyRequestSignature(int id);
        /// <summary>The penalty requests waiting at their current level for search.SrchUserId.</summary>
        PagingResult<PenaltyRequestDto> GetRequestSignaturesByUser(RequestSearchDto search);
        /// <summary>The signatures given on the penalty requests of search.EmployeeCode, newest first.</summary>
        PagingResult<PenaltyRequestSignatureDto> GetRequestHistoryForEmployee(RequestSearchDto search);
        /// <summary>The signer (UserCode) signs the request's current level.</summary>
        Task SaveSignatureAsync(PenaltyRequestSignatureDto value);
    }
}
