using AutoMapper;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.RecruitRequests.Dto;
using System.Linq;

namespace BLL.Workflow
{
    /// <summary>
    /// Maps every entity both ways to the DTO named after it (entity X, DTO XDto); a DTO member
    /// left null does not overwrite the entity's value. Maps that need more are written out first.
    /// </summary>
    public class WorkflowProfile : Profile
    {
        public WorkflowProfile()
        {
            CreateMap<WfMasterRequest, WfMasterRequestDto>()
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeCodeNavigation.Name))
                .ForMember(d => d.EmployeeArabicName, o => o.MapFrom(s => s.EmployeeCodeNavigation.ArabicName))
                .ForMember(d => d.StatusName, o => o.MapFrom(s => s.WfRequestStatus.Name))
                .ForMember(d => d.StatusArabicName, o => o.MapFrom(s => s.WfRequestStatus.ArabicName))
                .ForMember(d => d.RequestTypeName, o => o.MapFrom(s => ((RequestTypeCode)s.RequestTypeCode).ToString()));
            CreateMap<WfMasterRequestDto, WfMasterRequest>()
                .ForMember(d => d.MasterRequestCode, o => o.Ignore())
                .ForMember(d => d.RequestTypeCode, o => o.Ignore())
                .ForMember(d => d.WfRequestStatusCode, o => o.Ignore())
                .ForMember(d => d.Canceled, o => o.Ignore())
                .ForMember(d => d.WfMasterRequestSignatures, o => o.Ignore())
                .ForAllMembers(o => o.Condition((src, dest, member) => member != null));
            CreateMap<WfMasterRequestSignature, WfMasterRequestSignatureDto>()
                .ForMember(d => d.UserName, o => o.MapFrom(s => s.UserCodeNavigation.Name))
                .ForMember(d => d.UserArabicName, o => o.MapFrom(s => s.UserCodeNavigation.ArabicName));
            var explicitMaps = new[] { typeof(WfMasterRequest), typeof(WfMasterRequestSignature) };

            var dtoTypes = typeof(AuditDto).Assembly.GetTypes().ToDictionary(t => t.FullName.Split('.').Last());
            foreach (var entityType in typeof(AuditLog).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("DAL.Workflow.Entities") && !explicitMaps.Contains(t)))
            {
                if (!dtoTypes.TryGetValue(entityType.Name + "Dto", out var dtoType))
                    continue;
                CreateMap(entityType, dtoType);
                CreateMap(dtoType, entityType).ForAllMembers(o => o.Condition((src, dest, member) => member != null));
            }

            // Resignation and disclaimer requests (these replace the automatic maps of the same types).
            CreateMap<ResignationRequest, ResignationRequestDto>()
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeCodeNavigation.Name))
                .ForMember(d => d.EmployeeArabicName, o => o.MapFrom(s => s.EmployeeCodeNavigation.ArabicName))
                .ForMember(d => d.StatusName, o => o.MapFrom(s => s.WfRequestStatus.Name))
                .ForMember(d => d.StatusArabicName, o => o.MapFrom(s => s.WfRequestStatus.ArabicName));
            CreateMap<ResignationRequestDto, ResignationRequest>()
                .ForMember(d => d.ResignationRequestCode, o => o.Ignore())
                .ForMember(d => d.WfRequestStatusCode, o => o.Ignore())
                .ForMember(d => d.Canceled, o => o.Ignore())
                .ForMember(d => d.ResignationRequestSignatures, o => o.Ignore())
                .ForAllMembers(o => o.Condition((src, dest, member) => member != null));
            CreateMap<ResignationRequestSignature, ResignationRequestSignatureDto>()
                .ForMember(d => d.UserName, o => o.MapFrom(s => s.UserCodeNavigation.Name))
                .ForMember(d => d.UserArabicName, o => o.MapFrom(s => s.UserCodeNavigation.ArabicName));
            CreateMap<DisclaimerRequest, DisclaimerRequestDto>()
                .ForMember(d => d.EmployeeName, o => o.MapFrom(s => s.EmployeeCodeNavigation.Name))
                .ForMember(d => d.EmployeeArabicName, o => o.MapFrom(s => s.EmployeeCodeNavigation.ArabicName));
            CreateMap<DisclaimerRequestSignature, DisclaimerSignatureDto>()
                .ForMember(d => d.UserName, o => o.MapFrom(s => s.UserCodeNavigation.Name))
                .ForMember(d => d.UserArabicName, o => o.MapFrom(s => s.UserCodeNavigation.ArabicName));

            // The administrative request reads that answer a DTO derived from the master request's.
            foreach (var dtoType in new[] { typeof(WfPrintBusinessCardRequestSaveDto), typeof(WfReimbursementRequestSaveDto), typeof(WfIntroductionletterRequestSaveDto), typeof(WfEmployeeDelegationRequestDto) })
                CreateMap(typeof(WfMasterRequest), dtoType).IncludeBase(typeof(WfMasterRequest), typeof(WfMasterRequestDto));
            // Recruitment: the save DTOs read from the master row, their detail rows both ways, the grid rows.
            foreach (var (saveDto, detail) in new[] { (typeof(WfAssignmentRequestSaveDto), null), (typeof(WfManpowerBudgetRequestSaveDto), typeof(WfManpowerBudgetRequest)),
                (typeof(WfNewJobRequestSaveDto), typeof(WfNewJobRequest)), (typeof(WfRenewContractRequestSaveDto), typeof(WfRenewContractRequest)) })
            {
                CreateMap(typeof(WfMasterRequest), saveDto).IncludeBase(typeof(WfMasterRequest), typeof(WfMasterRequestDto));
                if (detail != null)
                    CreateMap(saveDto, detail).ReverseMap();
            }
            CreateMap<WfMasterRequestSignature, NewHireRequestSignatureDto>().IncludeBase<WfMasterRequestSignature, WfMasterRequestSignatureDto>();
            CreateMap<WfMasterRequestDto, AssignmentRequestOutPutGridDto>();
            CreateMap<CasualRequest, CasualRequestGridDto>();
        }
    }
}
