using AutoMapper;
using DAL.Workflow.Entities;
using DAL.Workflow.Entities.RecruitRequests;
using DAL.Workflow.WorkflowGlobal;
using Models.Workflow;
using Models.Workflow.AdministrativeRequests.Dto;
using Models.Workflow.RecruitRequests.Dto;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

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
            // Navigations are read under the names the DTOs give them: EmployeeName from
            // EmployeeCodeNavigation.Name, StatusName from WfRequestStatus.Name, UserName from
            // UserCodeNavigation.Name.
            ReplaceMemberName("EmployeeCodeNavigation", "Employee");
            ReplaceMemberName("WfRequestStatus", "Status");
            ReplaceMemberName("UserCodeNavigation", "User");
            CreateMap<WfMasterRequest, WfMasterRequestDto>()
                .ForMember(d => d.RequestTypeName, o => o.MapFrom(s => ((RequestTypeCode)s.RequestTypeCode).ToString()));
            CreateMap<WfMasterRequestDto, WfMasterRequest>()
                .ForMember(d => d.RequestTypeCode, o => o.Ignore())
                .ForAllMembers(KeepWhenNull);
            var explicitMaps = new[] { typeof(WfMasterRequest) };

            var dtoTypes = typeof(AuditDto).Assembly.GetTypes().ToDictionary(t => t.FullName.Split('.').Last());
            foreach (var entityType in typeof(AuditLog).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && t.Namespace != null && t.Namespace.StartsWith("DAL.Workflow.Entities") && !explicitMaps.Contains(t)))
            {
                if (!dtoTypes.TryGetValue(entityType.Name + "Dto", out var dtoType))
                    continue;
                CreateMap(entityType, dtoType);
                CreateMap(dtoType, entityType).ForAllMembers(KeepWhenNull);
            }

            CreateMap<DisclaimerRequestSignature, DisclaimerSignatureDto>();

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

        /// <summary>
        /// A DTO fills the entity's data, not its workflow state: a member left null (a value, a
        /// list), the track, the status, the canceled flag and the signature rows keep the entity's values.
        /// </summary>
        private static void KeepWhenNull<TSource, TDestination>(IMemberConfigurationExpression<TSource, TDestination, object> member)
        {
            var destination = (PropertyInfo)member.DestinationMember;
            if (destination.Name is nameof(WfRequest.TrackCode) or nameof(WfRequest.WfRequestStatusCode) or nameof(WfRequest.Canceled)
                || typeof(IEnumerable<IWfSignature>).IsAssignableFrom(destination.PropertyType))
                member.Ignore();
            else
                member.PreCondition((TSource src) => src.GetType().GetProperty(destination.Name)?.GetValue(src) != null);
        }
    }
}
