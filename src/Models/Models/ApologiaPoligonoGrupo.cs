/*
 * A tenant's group row, whose table numbers select TenantData points in the tests.
 */
using System.ComponentModel.DataAnnotations;

namespace Sigee.Models.Models
{
    public class ApologiaPoligonoGrupo
    {
        /// <summary>
        /// The attribute is needed because ApologiaPoligonoId does not match EF's Id or
        /// ApologiaPoligonoGrupoId key convention.
        /// </summary>
        [Key]
        public int ApologiaPoligonoId { get; set; }
        public int TenantId { get; set; }
        public bool? CorreoEnviado { get; set; }
        public string Estado { get; set; }
        public string ProxyAdminEstado { get; set; }
        public int TablaNumero { get; set; }
        public int TablaNumeroActual { get; set; }
    }
}
