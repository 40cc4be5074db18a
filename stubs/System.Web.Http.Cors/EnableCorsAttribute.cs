// Stand-in for EnableCorsAttribute of Microsoft.AspNet.WebApi.Cors, a package not served here:
// only the constructor that the controllers call, as an action filter that puts the
// Access-Control-Allow-Origin/-Headers/-Methods headers on the answers of the controllers it marks.
using System;
using System.Web.Http.Filters;

namespace System.Web.Http.Cors
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class EnableCorsAttribute : ActionFilterAttribute
    {
        private readonly string origins;
        private readonly string headers;
        private readonly string methods;

        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            this.origins = origins;
            this.headers = headers;
            this.methods = methods;
        }

        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            if (actionExecutedContext.Response == null)
            {
                return;
            }
            actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Origin", origins);
            actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Headers", headers);
            actionExecutedContext.Response.Headers.Add("Access-Control-Allow-Methods", methods);
        }
    }
}
