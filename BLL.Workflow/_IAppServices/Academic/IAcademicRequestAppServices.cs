/*
 * Declares one empty interface for each academic request kind. Each extends
 * IAcademicRequestAppService, so every kind shares the same paging, read, add, edit and remove
 * calls. Separate types let each kind's implementation be asked for by its own interface.
 */
namespace BLL.Workflow._IAppServices.Academic
{
    public interface IAcademicAwardAppService : IAcademicRequestAppService { }
    public interface IAcademicCoExtraCurricularActivityAppService : IAcademicRequestAppService { }
    public interface IAcademicCommitteeAppService : IAcademicRequestAppService { }
    public interface IAcademicPGSupervisionAppService : IAcademicRequestAppService { }
    public interface IAcademicProfDevCommunityServiceAppService : IAcademicRequestAppService { }
    public interface IAcademicResearchProfileAppService : IAcademicRequestAppService { }
    public interface IAcademicScientificActivityAppService : IAcademicRequestAppService { }
    public interface IAcademicSponserAppService : IAcademicRequestAppService { }
    public interface IAcademicStructInstCapBuildExpansionAppService : IAcademicRequestAppService { }
}
