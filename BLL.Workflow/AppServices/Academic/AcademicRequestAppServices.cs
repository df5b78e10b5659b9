/*
 * Declares the academic request services. Each class derives from AcademicRequestAppService and
 * forwards the WorkflowContext, IMapper and IIntegrationManagerForCore it receives to that base.
 * It overrides only the protected RequestType property, returning its own RequestTypeCode member.
 * That value is the one thing that sets one academic request service apart from another, and each
 * class also implements its own interface.
 */
using AutoMapper;
using BLL.Workflow._IAppServices.Academic;
using DAL.Workflow.ApplicationContext;
using DAL.Workflow.WorkflowGlobal;
using DALTATO.Integration;

namespace BLL.Workflow.AppServices.Academic
{
    /// <summary>
    /// Academic award requests; the class body holds only the constructor and the type code.
    /// </summary>
    public class AcademicAwardAppService : AcademicRequestAppService, IAcademicAwardAppService
    {
        /// <summary>
        /// Unlike the lookup services, these take an IIntegrationManagerForCore as a third
        /// argument, which is passed straight to AcademicRequestAppService.
        /// </summary>
        public AcademicAwardAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        /// <summary>
        /// An expression-bodied override. It is evaluated on each read and always yields
        /// AcademicAward, so an instance never switches kind.
        /// </summary>
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicAward;
    }

    public class AcademicCoExtraCurricularActivityAppService : AcademicRequestAppService, IAcademicCoExtraCurricularActivityAppService
    {
        public AcademicCoExtraCurricularActivityAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicCoExtraCurricularActivity;
    }

    public class AcademicCommitteeAppService : AcademicRequestAppService, IAcademicCommitteeAppService
    {
        public AcademicCommitteeAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicCommittee;
    }

    public class AcademicPGSupervisionAppService : AcademicRequestAppService, IAcademicPGSupervisionAppService
    {
        public AcademicPGSupervisionAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicPGSupervision;
    }

    public class AcademicProfDevCommunityServiceAppService : AcademicRequestAppService, IAcademicProfDevCommunityServiceAppService
    {
        public AcademicProfDevCommunityServiceAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicProfDevCommunityService;
    }

    public class AcademicResearchProfileAppService : AcademicRequestAppService, IAcademicResearchProfileAppService
    {
        public AcademicResearchProfileAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicResearchProfile;
    }

    public class AcademicScientificActivityAppService : AcademicRequestAppService, IAcademicScientificActivityAppService
    {
        public AcademicScientificActivityAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicScientificActivity;
    }

    public class AcademicSponserAppService : AcademicRequestAppService, IAcademicSponserAppService
    {
        public AcademicSponserAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicSponser;
    }

    /// <summary>
    /// The classes here all follow one pattern for an academic request kind: a subclass with the
    /// three-argument constructor and a RequestType override that returns that kind's
    /// RequestTypeCode member.
    /// </summary>
    public class AcademicStructInstCapBuildExpansionAppService : AcademicRequestAppService, IAcademicStructInstCapBuildExpansionAppService
    {
        public AcademicStructInstCapBuildExpansionAppService(WorkflowContext context, IMapper mapper, IIntegrationManagerForCore integrationManager) : base(context, mapper, integrationManager) { }
        protected override RequestTypeCode RequestType => RequestTypeCode.AcademicStructInstCapBuildExpansion;
    }
}
