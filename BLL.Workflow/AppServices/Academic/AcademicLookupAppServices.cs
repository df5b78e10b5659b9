/*
 * Declares the academic lookup services. Each class closes the generic LookupAppService over one
 * academic entity type and its matching DTO type, and implements the interface named after it.
 * None of the classes adds a member. Every constructor only forwards the WorkflowContext and
 * IMapper it receives to the base, so all reading and mapping come from LookupAppService. The only
 * state is the context and mapper handed in by whoever constructs the service, and no call order
 * is needed beyond construction.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.Academic;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.Entities.Academic;
using Models.Workflow;

namespace BLL.Workflow.AppServices.Academic
{
    /// <summary>
    /// Each class here names the entity type first and its DTO second; this one binds the
    /// award-type entity to AcademicAwardTypeDto and adds nothing else.
    /// </summary>
    public class AcademicAwardTypeAppService : LookupAppService<AcademicAwardType, AcademicAwardTypeDto>, IAcademicAwardTypeAppService
    {
        /// <summary>
        /// The context and mapper go to the base unchanged. The class declares no fields, so the
        /// base holds the only references to them.
        /// </summary>
        public AcademicAwardTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicBeneficiaryTypeAppService : LookupAppService<AcademicBeneficiaryType, AcademicBeneficiaryTypeDto>, IAcademicBeneficiaryTypeAppService
    {
        public AcademicBeneficiaryTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    /// <summary>
    /// The co-/extra-curricular location lookup is its own service, separate from the on-campus
    /// location lookup further down, and each has its own entity and DTO.
    /// </summary>
    public class AcademicCoExtraCurricularLocationAppService : LookupAppService<AcademicCoExtraCurricularLocation, AcademicCoExtraCurricularLocationDto>, IAcademicCoExtraCurricularLocationAppService
    {
        public AcademicCoExtraCurricularLocationAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    /// <summary>
    /// This class and the next four serve the committee authorization, category, level, role and
    /// type lookups as five services, each over its own entity type, so a change to one leaves the
    /// others untouched.
    /// </summary>
    public class AcademicCommitteeAuthorizationAppService : LookupAppService<AcademicCommitteeAuthorization, AcademicCommitteeAuthorizationDto>, IAcademicCommitteeAuthorizationAppService
    {
        public AcademicCommitteeAuthorizationAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicCommitteeCategoryAppService : LookupAppService<AcademicCommitteeCategory, AcademicCommitteeCategoryDto>, IAcademicCommitteeCategoryAppService
    {
        public AcademicCommitteeCategoryAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicCommitteeLevelAppService : LookupAppService<AcademicCommitteeLevel, AcademicCommitteeLevelDto>, IAcademicCommitteeLevelAppService
    {
        public AcademicCommitteeLevelAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicCommitteeRoleAppService : LookupAppService<AcademicCommitteeRole, AcademicCommitteeRoleDto>, IAcademicCommitteeRoleAppService
    {
        public AcademicCommitteeRoleAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicCommitteeTypeAppService : LookupAppService<AcademicCommitteeType, AcademicCommitteeTypeDto>, IAcademicCommitteeTypeAppService
    {
        public AcademicCommitteeTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicNURoleAppService : LookupAppService<AcademicNURole, AcademicNURoleDto>, IAcademicNURoleAppService
    {
        public AcademicNURoleAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicOnCampusLocationAppService : LookupAppService<AcademicOnCampusLocation, AcademicOnCampusLocationDto>, IAcademicOnCampusLocationAppService
    {
        public AcademicOnCampusLocationAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicOutcomeTypeAppService : LookupAppService<AcademicOutcomeType, AcademicOutcomeTypeDto>, IAcademicOutcomeTypeAppService
    {
        public AcademicOutcomeTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    /// <summary>
    /// This class only serves the status values; it is separate from the PG supervision request
    /// service, which derives from AcademicRequestAppService instead.
    /// </summary>
    public class AcademicPGSupervisionStatusAppService : LookupAppService<AcademicPGSupervisionStatus, AcademicPGSupervisionStatusDto>, IAcademicPGSupervisionStatusAppService
    {
        public AcademicPGSupervisionStatusAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicPartnerAppService : LookupAppService<AcademicPartner, AcademicPartnerDto>, IAcademicPartnerAppService
    {
        public AcademicPartnerAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    /// <summary>
    /// The ProfDevCommunityService status and type are two lookups with two entity types, served by
    /// this class and the next.
    /// </summary>
    public class AcademicProfDevCommunityServiceStatusAppService : LookupAppService<AcademicProfDevCommunityServiceStatus, AcademicProfDevCommunityServiceStatusDto>, IAcademicProfDevCommunityServiceStatusAppService
    {
        public AcademicProfDevCommunityServiceStatusAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicProfDevCommunityServiceTypeAppService : LookupAppService<AcademicProfDevCommunityServiceType, AcademicProfDevCommunityServiceTypeDto>, IAcademicProfDevCommunityServiceTypeAppService
    {
        public AcademicProfDevCommunityServiceTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicProgramTitleTypeAppService : LookupAppService<AcademicProgramTitleType, AcademicProgramTitleTypeDto>, IAcademicProgramTitleTypeAppService
    {
        public AcademicProgramTitleTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicProjectTypeAppService : LookupAppService<AcademicProjectType, AcademicProjectTypeDto>, IAcademicProjectTypeAppService
    {
        public AcademicProjectTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicResearchProfileTypeAppService : LookupAppService<AcademicResearchProfileType, AcademicResearchProfileTypeDto>, IAcademicResearchProfileTypeAppService
    {
        public AcademicResearchProfileTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicSchoolTitleTypeAppService : LookupAppService<AcademicSchoolTitleType, AcademicSchoolTitleTypeDto>, IAcademicSchoolTitleTypeAppService
    {
        public AcademicSchoolTitleTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicScientificActivityTypeAppService : LookupAppService<AcademicScientificActivityType, AcademicScientificActivityTypeDto>, IAcademicScientificActivityTypeAppService
    {
        public AcademicScientificActivityTypeAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    public class AcademicScopusCategoryAppService : LookupAppService<AcademicScopusCategory, AcademicScopusCategoryDto>, IAcademicScopusCategoryAppService
    {
        public AcademicScopusCategoryAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    /// <summary>
    /// Semesters are served as a plain lookup through the same base, with no query of their own.
    /// </summary>
    public class AcademicSemesterAppService : LookupAppService<AcademicSemester, AcademicSemesterDto>, IAcademicSemesterAppService
    {
        public AcademicSemesterAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }

    /// <summary>
    /// Like every class above, it is reached through its own interface,
    /// IAcademicSponserRoleAppService, and has no behaviour beyond the base's.
    /// </summary>
    public class AcademicSponserRoleAppService : LookupAppService<AcademicSponserRole, AcademicSponserRoleDto>, IAcademicSponserRoleAppService
    {
        public AcademicSponserRoleAppService(WorkflowContext context, IMapper mapper) : base(context, mapper) { }
    }
}
