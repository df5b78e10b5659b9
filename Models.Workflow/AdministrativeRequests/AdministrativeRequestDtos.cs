namespace Models.Workflow.AdministrativeRequests.Dto
{
    public class WfChangeSectionDepartRequestSaveDto : WfMasterRequestDto { }
    public class WfVehiclesRequestSaveDto : WfMasterRequestDto { }
    public class WfMaintenancesRequestSaveDto : WfMasterRequestDto { }
    public class WfMedicalInquiryContractRequestSaveDto : WfMasterRequestDto { }
    public class WfTaskForceRequestSaveDto : WfMasterRequestDto { }
    public class WfReimbursementRequestSaveDto : WfMasterRequestDto { }
    public class WfMedicalInsuranceRequestSaveDto : WfMasterRequestDto { }

    public class WfPrintBusinessCardRequestSaveDto : WfMasterRequestDto
    {
        public string CardNo { get; set; }
    }

    /// <summary>An introduction letter request with the codes chosen from the three letter lookups.</summary>
    public class WfIntroductionletterRequestSaveDto : WfMasterRequestDto
    {
        public int? LetterTypeCode { get; set; }
        public int? LetterAuthorityCode { get; set; }
        public int? LetterAuthenticationCode { get; set; }
    }

    /// <summary>An employee delegation request with the id of its delegation row.</summary>
    public class WfEmployeeDelegationRequestDto : WfMasterRequestDto
    {
        public int DelegationId { get; set; }
    }
}
