/*
 * Declares one service interface for each academic lookup list. Each is an empty extension of
 * ILookupAppService over that list's DTO, so every lookup gets the same calls: GetAll, GetById,
 * Save and Remove, plus LogData. These interfaces add no members of their own. They are separate
 * types so that each lookup's implementation can be named and asked for by its own interface while
 * the calls stay the same.
 */
using Models.Workflow;

namespace BLL.Workflow._IAppServices.Academic
{
    /// <summary>
    /// The DTO type argument is the only thing that differs between these declarations. Adding a
    /// lookup means one more line here with its DTO, plus an implementation of the shared calls for
    /// that DTO.
    /// </summary>
    public interface IAcademicAwardTypeAppService : ILookupAppService<AcademicAwardTypeDto> { }
    public interface IAcademicBeneficiaryTypeAppService : ILookupAppService<AcademicBeneficiaryTypeDto> { }
    public interface IAcademicCoExtraCurricularLocationAppService : ILookupAppService<AcademicCoExtraCurricularLocationDto> { }
    public interface IAcademicCommitteeAuthorizationAppService : ILookupAppService<AcademicCommitteeAuthorizationDto> { }
    public interface IAcademicCommitteeCategoryAppService : ILookupAppService<AcademicCommitteeCategoryDto> { }
    public interface IAcademicCommitteeLevelAppService : ILookupAppService<AcademicCommitteeLevelDto> { }
    public interface IAcademicCommitteeRoleAppService : ILookupAppService<AcademicCommitteeRoleDto> { }
    public interface IAcademicCommitteeTypeAppService : ILookupAppService<AcademicCommitteeTypeDto> { }
    public interface IAcademicNURoleAppService : ILookupAppService<AcademicNURoleDto> { }
    public interface IAcademicOnCampusLocationAppService : ILookupAppService<AcademicOnCampusLocationDto> { }
    public interface IAcademicOutcomeTypeAppService : ILookupAppService<AcademicOutcomeTypeDto> { }
    public interface IAcademicPGSupervisionStatusAppService : ILookupAppService<AcademicPGSupervisionStatusDto> { }
    public interface IAcademicPartnerAppService : ILookupAppService<AcademicPartnerDto> { }
    public interface IAcademicProfDevCommunityServiceStatusAppService : ILookupAppService<AcademicProfDevCommunityServiceStatusDto> { }
    public interface IAcademicProfDevCommunityServiceTypeAppService : ILookupAppService<AcademicProfDevCommunityServiceTypeDto> { }
    public interface IAcademicProgramTitleTypeAppService : ILookupAppService<AcademicProgramTitleTypeDto> { }
    public interface IAcademicProjectTypeAppService : ILookupAppService<AcademicProjectTypeDto> { }
    public interface IAcademicResearchProfileTypeAppService : ILookupAppService<AcademicResearchProfileTypeDto> { }
    public interface IAcademicSchoolTitleTypeAppService : ILookupAppService<AcademicSchoolTitleTypeDto> { }
    public interface IAcademicScientificActivityTypeAppService : ILookupAppService<AcademicScientificActivityTypeDto> { }
    public interface IAcademicScopusCategoryAppService : ILookupAppService<AcademicScopusCategoryDto> { }
    public interface IAcademicSemesterAppService : ILookupAppService<AcademicSemesterDto> { }
    public interface IAcademicSponserRoleAppService : ILookupAppService<AcademicSponserRoleDto> { }
}
