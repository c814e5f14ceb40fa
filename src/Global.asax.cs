/*
 * Creates the database schema once at start-up. After forms authentication, the request's
 * principal is swapped for one whose identity exposes the ticket's tenant id.
 */
using System;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using Sigee.App.ApplicationCode;
using Sigee.Models.Common;

namespace Sigee
{
    public class Global : HttpApplication
    {
        protected void Application_Start(object sender, EventArgs e)
        {
            // EnsureCreated builds the tables only when the database is missing.
            using (SigeeTenantContext db = new SigeeTenantContext())
                db.Database.EnsureCreated();
        }

        protected void Application_PostAuthenticateRequest(object sender, EventArgs e)
        {
            FormsIdentity identity = User?.Identity as FormsIdentity;
            // Anonymous requests and requests with no forms identity keep their principal; the
            // empty role list makes every IsInRole check false.
            if (identity != null)
                Context.User = new GenericPrincipal(new AppSigeeeIdentity(identity.Ticket), new string[0]);
        }
    }
}
