/*
 * Tenant category; the tests seed 1 as "Super Administrador" and 2 as "Tenant".
 */
namespace Sigee.Models.Models
{
    public class TenantType
    {
        public int TenantTypeId { get; set; }
        public string TypeName { get; set; }
    }
}
