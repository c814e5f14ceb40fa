/*
 * EF Core context over PostgreSQL, through Npgsql, for tenants, their types, groups and map
 * points.
 */
using System.Configuration;
using Microsoft.EntityFrameworkCore;
using Sigee.Models.Models;

namespace Sigee.Models.Common
{
    public class SigeeTenantContext : DbContext
    {
        public DbSet<Tenant> Tenants { get; set; }
        public DbSet<TenantType> TenantTypes { get; set; }
        public DbSet<ApologiaPoligonoGrupo> ApologiaPoligonoGrupos { get; set; }
        public DbSet<TenantData> TenantDatas { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A missing SigeeTenantContext entry makes the indexer return null, so this line then
            // throws NullReferenceException.
            optionsBuilder.UseNpgsql(ConfigurationManager.ConnectionStrings["SigeeTenantContext"].ConnectionString);
        }
    }
}
