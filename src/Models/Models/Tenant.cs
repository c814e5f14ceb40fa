/*
 * Tenant entity whose TenantType is loaded on first read through EF Core's ILazyLoader.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;

namespace Sigee.Models.Models
{
    public class Tenant
    {
        private readonly ILazyLoader lazyLoader;
        private TenantType tenantType;

        public Tenant()
        {
        }

        /// <summary>
        /// EF Core uses this private constructor when it materialises a row and passes in the
        /// loader.
        /// </summary>
        private Tenant(ILazyLoader lazyLoader)
        {
            this.lazyLoader = lazyLoader;
        }

        public int TenantId { get; set; }
        public int SuperAdminId { get; set; }
        public int TenantTypeId { get; set; }

        public TenantType TenantType
        {
            // Instances made with the public constructor have no loader, so this getter throws on
            // them.
            get { return lazyLoader.Load(this, ref tenantType); }
            set { tenantType = value; }
        }
    }
}
