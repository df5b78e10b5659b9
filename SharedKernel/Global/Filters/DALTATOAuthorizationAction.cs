// Stand-in for the sign-in service, which is not rebuilt: a request that names no caller
// (no ActionBy header) is answered 401.
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace SharedKernel.Global.Filters
{
    public class DALTATOAuthorizationAction : ActionFilterAttribute
    {
        public override void OnActionExecuting(ActionExecutingContext context)
        {
            if (string.IsNullOrEmpty(context.HttpContext.Request.Headers["ActionBy"]))
                context.Result = new UnauthorizedResult();
        }
    }
}
