/*
 * Declares the calls every academic request kind shares: paged listing, either of all requests or
 * narrowed to one RequestSubTypeCode, and reads by id in three shapes. It also declares add, edit
 * and remove, where add and edit hand back a list of recipient employees through an out parameter.
 */
using DAL.Workflow;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using System.Collections.Generic;

namespace BLL.Workflow._IAppServices
{
    /// <summary>The calls of an academic request controller.</summary>
    public interface IAcademicRequestAppService
    {
        LogData LogData { get; set; }
        PagingResult<WfMasterRequestDto> GetAll(RequestSearchDto search);
        /// <summary>The requests of the kind's own type (RequestSubTypeCode).</summary>
        PagingResult<WfMasterRequestDto> GetRequestsByType(RequestSearchDto search, int requestSubTypeCode);
        WfMasterRequestDto GetById(int id);
        WfMasterRequestDto GetWithOutSigById(int id);
        WfMasterRequestDto GetDetails(int id);
        void Add(WfMasterRequestDto value, out List<EmployeeDto> recipients);
        void Edit(WfMasterRequestDto value, out List<EmployeeDto> recipients);
        void Remove(int id);
    }
}
