/*
 * Forms identity that also carries a tenant id parsed from the ticket's UserData; null gives 0,
 * and non-numeric text throws.
 */
using System;
using System.Web.Security;

namespace Sigee.App.ApplicationCode
{
    public class AppSigeeeIdentity : FormsIdentity
    {
        public AppSigeeeIdentity(FormsAuthenticationTicket ticket) : base(ticket)
        {
            TenantId = Convert.ToInt32(ticket.UserData);
        }

        public int TenantId { get; set; }
    }
}
