using DAL.Workflow;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BLL.Workflow._IAppServices
{
    public interface IWfCommonAppService
    {
        /// <summary>The employee's remaining vacation days on the date: the yearly entitlement for the part of the year passed, less that year's approved vacation days.</summary>
        double GetEmployeeVacationBalanceForResignation(int employeeCode, DateTime requestDate);
    }
}

namespace BLL.Workflow._IAppServices.AdministrativeRequests
{
    public interface IResignationRequestAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        PagingResult<ResignationRequestDto> GetAll(RequestSearchDto search);
        /// <summary>The details with the signature the caller is to give now, if any.</summary>
        Task<ResignationRequestDto> GetDetailsNavigation(int id, long actionBy);
        Task<ResignationRequestDto> GetFullDetailsNavigation(int id);
        Task<ResignationRequestDto> GetById(int id);
        /// <summary>id 0 creates the request, another id updates that request.</summary>
        Task SaveResignationRequest(ResignationRequestDto value, int id);
        Task Remove(int id, long actionBy);
        void CancelRequest(int id, long actionBy, DateTime actionDate);
    }

    public interface IResignationRequestSignaturesAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        ResignationRequestSignatureDto GetSignatureById(int id);
        Task<List<ResignationRequestSignatureDto>> GetResignationRequestsSignatures(int requestId);
        PagingResult<ResignationRequestDto> GetRequestSignaturesByUser(RequestSearchDto search);
        PagingResult<ResignationRequestSignatureDto> GetRequestHistory(RequestSearchDto search);
        Task SaveSignature(ResignationRequestSignatureDto value);
    }

    public interface IDisclaimerSignaturesAppService
    {
        LogData LogData { get; set; }
        SendMailData SendMailData { get; set; }
        Task<DisclaimerSignatureDto> GetDisclaimerSignatureById(int id);
        Task<List<DisclaimerSignatureDto>> GetDisclaimerRequestSignatures(int requestId);
        PagingResult<DisclaimerRequestDto> GetRequestSignaturesByUser(RequestSearchDto search);
        Task SaveDisclaimerSignature(DisclaimerSignatureDto value);
        /// <summary>Stores on request requestId the vacation balance of its employee; id is the signature of that request being given.</summary>
        Task GetVacDataForDisclaimer(int requestId, int id);
    }
}
