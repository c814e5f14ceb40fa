/*
 * Map point row owned by a tenant. TablaNumero groups the points into tables that the tests pick
 * through ApologiaPoligonoGrupo table numbers.
 */
using System;

namespace Sigee.Models.Models
{
    public class TenantData
    {
        /// <summary>
        /// EF Core takes TenantDataId as the key by convention; the tests seed explicit ids, such
        /// as 41, and expect them back.
        /// </summary>
        public int TenantDataId { get; set; }
        public int TenantId { get; set; }
        /// <summary>
        /// In the tests a group with TablaNumero 1 selects both tenant-4 points with TablaNumero 1,
        /// 41 and 42.
        /// </summary>
        public int TablaNumero { get; set; }
        public string PolygonCode { get; set; }
        /// <summary>
        /// Stored as a number so that the tests' expected ordering by ascending Lat is numeric: -1
        /// comes before 2.
        /// </summary>
        public double Lat { get; set; }
        public double Lng { get; set; }
        public string Letter { get; set; }
        public string TenantName { get; set; }
        public string PolygonName { get; set; }
        public string TipoOrden { get; set; }
        public string IconType { get; set; }
        public string PoligonColor { get; set; }
        public int TenantParentId { get; set; }
        public string TenantParent { get; set; }
        public string TipoIdentidad { get; set; }
        public string NombreApellidos { get; set; }
        public string Identidad { get; set; }
        public string particionC { get; set; }
        public string particion { get; set; }
        public string propietario { get; set; }
        public string ubicacion { get; set; }
        public string Salvoconducto { get; set; }
        public DateTime? FechaSalvaConducto { get; set; }
        public string Razon { get; set; }
        public string Texto { get; set; }
    }
}
