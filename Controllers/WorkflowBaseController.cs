/*
 * Adds two header-driven flags to the shared controller base; the workflow controllers pass both
 * to HeaderData.SendMailData before write calls. Each flag rereads its header on every access.
 * Mail sending defaults to on when IsSendMail is absent, and IsGeneralPassword defaults to off.
 */
using DALTATO.ApiCoreBase;
using Microsoft.AspNetCore.Mvc;
using System;
using DALTATO.Integration;
using Microsoft.Extensions.Configuration;
using DAL.Workflow;
using DALTATO.ExtensionMethods.Paging;
using Models.Workflow;
using SharedKernel.Global.Filters;
using System.Linq;

namespace API.Workflow.Controllers
{
    public class WorkflowBaseController : DALTATOControllerBaseController
    {
        #region members 
        public bool IsSendMail
        {
            get
            {
                bool retVal;
                if (HttpContext.Request.Headers.TryGetValue("IsSendMail", out var value))
                {
                    // Only the first header value counts, and it must be "true" or "false" in any
                    // letter case. An empty value list gives false, and other text such as "1"
                    // makes Convert.ToBoolean throw FormatException.
                    retVal = Convert.ToBoolean(value.FirstOrDefault());
                }
                else
                {
                    retVal = true;
                }

                return retVal;
            }
        }

        public bool IsGeneralPassword
        {
            get
            {
                bool retVal;
                if (HttpContext.Request.Headers.TryGetValue("IsGeneralPassword", out var value))
                {
                    // Parsed the same way as IsSendMail, but an absent header yields false instead
                    // of true.
                    retVal = Convert.ToBoolean(value.FirstOrDefault());
                }
                else
                {
                    retVal = false;
                }

                return retVal;
            }
        }
        #endregion members
        public WorkflowBaseController(IConfiguration configuration, IIntegrationManagerForCore integrationManager) : base(configuration, integrationManager)
        {
        }
    }

}
