/*
 * Integration tests that seed the tenant database directly and then sign in over HTTP as one
 * tenant. Each one checks which TenantDataId values the page's loadPagePolygonMapData method
 * returns, and in what order. Every data test reseeds first, because all four tables are wiped
 * each time. Results depend on one shared database and a running site.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;
using Sigee.Models.Common;
using Sigee.Models.Models;
using Xunit;

namespace Sigee.Tests
{
    // Calls the site that ./start.sh serves, as the map's script does; tenant 2 is ExterTenantId.
    public class PolygonMapDataTests
    {
        private const string Site = "http://127.0.0.1:8080/";

        [Fact]
        public void OrdinaryTenantGetsAllItsOwnPointsByLat()
        {
            // Tenant 3 is an ordinary Tenant type; its group 20 is rechazado, yet both its points
            // are expected: 32 (Lat -1) before 31 (Lat 2).
            SeedGroups();
            Assert.Equal(new[] { 32, 31 }, Points(3));
        }

        [Fact]
        public void SuperAdministratorGetsAcceptedGroupsInOrder()
        {
            // Also excluded in this seed: group 11 (rechazado), 12 (mail not sent) and 6 (Estado
            // pendiente). Point 43 is tenant 4's only TablaNumero 4 point, and 42 (Lat 1) comes
            // before 41 (Lat 3).
            SeedGroups();
            // Own groups 8 then 10 (TablaNumero, by Lat), then external group 5 (TablaNumeroActual).
            Assert.Equal(new[] { 43, 42, 41, 21 }, Points(4));
            // Tenant 1 is its own SuperAdminId, so its own group 1 is dropped.
            Assert.Equal(new[] { 21 }, Points(1));
        }

        [Fact]
        public void SuperAdministratorWithNoGroupGetsNull()
        {
            Seed();
            // Seed() with no rows leaves tenant 1 without groups, so the page's "d" value is
            // expected to be null.
            Assert.Null(Call(1));
        }

        [Fact]
        public void PageOpens()
        {
            // Plain GET without signing in.
            HttpResponseMessage response = new HttpClient().GetAsync(Site + "WebMethodGooleMaps.aspx").Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("id=\"form1\"", response.Content.ReadAsStringAsync().Result);
        }

        private static void SeedGroups()
        {
            // Group arguments are id, tenant, mail sent, Estado, ProxyAdminEstado, TablaNumero,
            // TablaNumeroActual; Point arguments are id, tenant, TablaNumero, Lat.
            Seed(
                Group(1, 1, true, null, "aceptado", 1, 1),
                Group(5, 2, true, "aprobado", "aceptado", 1, 2),
                Group(6, 2, true, "pendiente", "aceptado", 3, 3),
                Group(8, 4, true, null, "aceptado", 4, 4),
                Group(10, 4, true, null, "aceptado", 1, 2),
                Group(11, 4, true, null, "rechazado", 3, 3),
                Group(12, 4, false, null, "aceptado", 5, 5),
                Group(20, 3, true, null, "rechazado", 9, 9),
                Point(11, 1, 1, 0), Point(21, 2, 2, 5), Point(22, 2, 1, 0), Point(23, 2, 3, 0),
                Point(31, 3, 9, 2), Point(32, 3, 8, -1), Point(41, 4, 1, 3), Point(42, 4, 1, 1),
                Point(43, 4, 4, 9), Point(44, 4, 3, 0), Point(45, 4, 5, 0), Point(46, 4, 2, 0));
        }

        private static void Seed(params object[] rows)
        {
            using (SigeeTenantContext db = new SigeeTenantContext())
            {
                // Children are removed before tenants and types, and the deletions are saved
                // before any row with the same key is re-added.
                db.RemoveRange(db.ApologiaPoligonoGrupos);
                db.RemoveRange(db.TenantDatas);
                db.RemoveRange(db.Tenants);
                db.RemoveRange(db.TenantTypes);
                db.SaveChanges();
                db.Add(new TenantType { TenantTypeId = 1, TypeName = "Super Administrador" });
                db.Add(new TenantType { TenantTypeId = 2, TypeName = "Tenant" });
                foreach (int id in new[] { 1, 2, 3, 4 })
                    db.Add(new Tenant { TenantId = id, SuperAdminId = 1, TenantTypeId = id == 1 || id == 4 ? 1 : 2 });
                // AddRange on object rows lets EF pick each row's entity set from its runtime
                // type.
                db.AddRange(rows);
                db.SaveChanges();
            }
        }

        private static ApologiaPoligonoGrupo Group(int id, int tenantId, bool sent, string estado, string proxyAdminEstado, int tablaNumero, int tablaNumeroActual)
        {
            return new ApologiaPoligonoGrupo { ApologiaPoligonoId = id, TenantId = tenantId, CorreoEnviado = sent, Estado = estado, ProxyAdminEstado = proxyAdminEstado, TablaNumero = tablaNumero, TablaNumeroActual = tablaNumeroActual };
        }

        private static TenantData Point(int id, int tenantId, int tablaNumero, double lat)
        {
            return new TenantData { TenantDataId = id, TenantId = tenantId, TablaNumero = tablaNumero, Lat = lat };
        }

        private static int[] Points(int tenantId)
        {
            // "d" holds a JSON string that is parsed a second time; the ids keep the order of the
            // data array.
            return JObject.Parse(Call(tenantId))["data"].Select(p => (int)p["TenantPolygonId"]).ToArray();
        }

        private static string Call(int tenantId)
        {
            // Each call gets its own cookie jar, so the forms cookie from SignIn.axd goes only
            // with the request that follows.
            HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
            FormUrlEncodedContent signIn = new FormUrlEncodedContent(new Dictionary<string, string> { { "user", "tenant" + tenantId }, { "tenantId", tenantId.ToString() } });
            client.PostAsync(Site + "SignIn.axd", signIn).Result.EnsureSuccessStatusCode();
            StringContent body = new StringContent("{\"dataUrl\":\"\"}", Encoding.UTF8, "application/json");
            HttpResponseMessage response = client.PostAsync(Site + "WebMethodGooleMaps.aspx/loadPagePolygonMapData", body).Result;
            // ASP.NET page methods wrap their return value under "d"; a null return comes back
            // here as null.
            return (string)JObject.Parse(response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result)["d"];
        }
    }
}
