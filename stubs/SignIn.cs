// Stand-in for the application's sign-in, which is not part of this code: it signs in whoever posts,
// with no password. POST /SignIn.axd with form fields user and tenantId sets the forms-authentication
// cookie of a ticket whose UserData is the tenant id.
using System;
using System.Web;
using System.Web.Security;

namespace Sigee.Stubs
{
    public class SignIn : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            string user = context.Request.Form["user"];
            FormsAuthenticationTicket ticket = new FormsAuthenticationTicket(1, user, DateTime.Now, DateTime.Now.AddHours(1), false, context.Request.Form["tenantId"]);
            context.Response.Cookies.Add(new HttpCookie(FormsAuthentication.FormsCookieName, FormsAuthentication.Encrypt(ticket)));
        }
    }
}
