/*
 * Serves map polygon points as JSON to client script through a static page method. The method
 * reads the caller's tenant from the signed-in identity. It gathers the polygon groups of that
 * tenant and of the tenant named by the ExterTenantId setting, then takes one of two paths by
 * tenant type. A super-administrator tenant gets the points of each accepted group, looked up per
 * group by tenant and table number; any other tenant gets all of its own points. Each point row is
 * copied field by field into a TenantPolygonPoint before serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Script.Serialization;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Sigee.Models.Common;
using Sigee.App.ApplicationCode;
using System.Web.Services;
using System.Web.Script.Services;
using Sigee.Models.Models;
using System.Web.Security;
using Sigee.Models.Models.Polygonmap;
using System.Configuration;

namespace Sigee
{
    [ScriptService]
    public partial class WebMethodGooleMaps : System.Web.UI.Page
    {
        /// <summary>
        /// Left empty: the page only hosts the static web method below, and static page methods run
        /// without the page life cycle.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {          
        }

        /// <summary>
        /// Callable from client script as a page method. The JSON text is returned as a string
        /// value, so the caller receives it inside the page-method response and must parse it
        /// again.
        /// </summary>
        [WebMethod]
        public static string loadPagePolygonMapData(string dataUrl)
        {
            using SigeeTenantContext db = new SigeeTenantContext();

            // The cast requires the request's identity to be an AppSigeeeIdentity. The tenant
            // comes from that identity and not from any argument, so the result depends only on
            // who is signed in.
            int tenantId = ((AppSigeeeIdentity)HttpContext.Current.User.Identity).TenantId;
            Tenant tenant = db.Tenants.Find(tenantId);
            int superAdminId = tenant.SuperAdminId;
            Tenant superAdminTenant = db.Tenants.Find(superAdminId);

            // Convert.ToInt32 turns a missing setting into 0 and throws on text that is not a
            // number.
            int exterTenantId = Convert.ToInt32(ConfigurationManager.AppSettings["ExterTenantId"]);

            // Only groups whose mail was sent are taken. The external tenant's groups must also be
            // in the approved state, while the current tenant's groups are taken in any state.
            List<ApologiaPoligonoGrupo> apologiasPoligonoBase = db.ApologiaPoligonoGrupos.Where(s => s.TenantId == tenant.TenantId &&  s.CorreoEnviado == true).OrderBy(o => o.ApologiaPoligonoId).ToList();
            List<ApologiaPoligonoGrupo> apologiasPoligonoExter = db.ApologiaPoligonoGrupos.Where(s => s.TenantId == exterTenantId && s.Estado == "aprobado" && s.CorreoEnviado == true).OrderBy(o => o.ApologiaPoligonoId).ToList();

            // The current tenant's groups come first, then the external ones, each in ascending
            // ApologiaPoligonoId order; this sets the point order in the super-administrator
            // output.
            List<ApologiaPoligonoGrupo> apologiasPoligono = new List<ApologiaPoligonoGrupo>();
            apologiasPoligono.AddRange(apologiasPoligonoBase);
            apologiasPoligono.AddRange(apologiasPoligonoExter);

            // The tenant's own points, ordered by latitude. The other branch returns exactly
            // these, while the super-administrator branch overwrites this variable for each group.
            List<TenantData> tenantsApologiasPoligono = db.TenantDatas.Where(s => s.TenantId == tenant.TenantId).OrderBy(o => o.Lat).ToList();

            List<TenantPolygonPoint> list = new List<TenantPolygonPoint>();

            //Recorrer a los tenant Hijos
            if (tenant.TenantType.TypeName == "Super Administrador")
            {
                // This check runs before the superAdminId filter below. A super administrator
                // whose groups all belong to superAdminId therefore gets {"data":[]} rather than
                // null.
                if (apologiasPoligono.Count <= 0)
                    return null;

                apologiasPoligono = apologiasPoligono.Where(s => s.TenantId != superAdminId).ToList();

                foreach (ApologiaPoligonoGrupo apologiaPoligono in apologiasPoligono)
                {
                    //Si la apologia fue aceptada por el ProxyAdministrador
                    if (apologiaPoligono.ProxyAdminEstado == "aceptado")
                    {
                        // External groups select their rows by TablaNumeroActual and all others by
                        // TablaNumero, always together with the group's tenant. Each accepted
                        // group appends its own rows, so two groups naming the same tenant and
                        // table add the same points twice.
                        if (apologiaPoligono.TenantId == exterTenantId)
                            tenantsApologiasPoligono = db.TenantDatas.Where(s => s.TenantId == apologiaPoligono.TenantId && s.TablaNumero == apologiaPoligono.TablaNumeroActual).OrderBy(d => d.Lat).ToList();
                        else
                            tenantsApologiasPoligono = db.TenantDatas.Where(s => s.TenantId == apologiaPoligono.TenantId && s.TablaNumero == apologiaPoligono.TablaNumero).OrderBy(d => d.Lat).ToList();

                        Tenant tenantOwnerApologiaPoligono = db.Tenants.Find(apologiaPoligono.TenantId);

                        foreach (TenantData tenantApologiaPoligono in tenantsApologiasPoligono)
                        {
                            // Lat and Lng are sent as strings via ToString(), and
                            // TenantIdApologiaPoligono keeps the row's own TenantId. The same
                            // mapping appears in the other branch, so a new field must be added in
                            // both places.
                            var tenantPolygonPoint = new TenantPolygonPoint()
                            {
                                TenantPolygonId = tenantApologiaPoligono.TenantDataId,
                                PolygonCode = tenantApologiaPoligono.PolygonCode,
                                Lat = tenantApologiaPoligono.Lat.ToString(),
                                Lng = tenantApologiaPoligono.Lng.ToString(),
                                Letter = tenantApologiaPoligono.Letter,
                                TenantName = tenantApologiaPoligono.TenantName,
                                PolygonName = tenantApologiaPoligono.PolygonName,
                                TipoOrden = tenantApologiaPoligono.TipoOrden,
                                IconType = tenantApologiaPoligono.IconType,
                                PoligonColor = tenantApologiaPoligono.PoligonColor,
                                TenantParentId = tenantApologiaPoligono.TenantParentId,
                                TenantParent = tenantApologiaPoligono.TenantParent,
                                TipoIdentidad = tenantApologiaPoligono.TipoIdentidad,
                                NombreApellidos = tenantApologiaPoligono.NombreApellidos,
                                Identidad = tenantApologiaPoligono.Identidad,
                                particionC = tenantApologiaPoligono.particionC,
                                particion = tenantApologiaPoligono.particion,
                                propietario = tenantApologiaPoligono.propietario,
                                ubicacion = tenantApologiaPoligono.ubicacion,
                                Salvoconducto = tenantApologiaPoligono.Salvoconducto,
                                FechaSalvaConducto = tenantApologiaPoligono.FechaSalvaConducto,
                                Razon = tenantApologiaPoligono.Razon,
                                Texto = tenantApologiaPoligono.Texto,
                                TenantIdApologiaPoligono = tenantApologiaPoligono.TenantId
                            };
                            //Agregarlo a la lista
                            list.Add(tenantPolygonPoint);
                        }
                    }
                }
                //Si no es el Super administrador solo se agragan sus puntos
            }
            else
            {
                foreach (TenantData tenantApologiaPoligono in tenantsApologiasPoligono)
                {
                    // Same mapping as above, but here every row of the current tenant is sent,
                    // with no group or acceptance check.
                    var tenantPolygonPoint = new TenantPolygonPoint()
                    {
                        TenantPolygonId = tenantApologiaPoligono.TenantDataId,
                        PolygonCode = tenantApologiaPoligono.PolygonCode,
                        Lat = tenantApologiaPoligono.Lat.ToString(),
                        Lng = tenantApologiaPoligono.Lng.ToString(),
                        Letter = tenantApologiaPoligono.Letter,
                        TenantName = tenantApologiaPoligono.TenantName,
                        PolygonName = tenantApologiaPoligono.PolygonName,
                        TipoOrden = tenantApologiaPoligono.TipoOrden,
                        IconType = tenantApologiaPoligono.IconType,
                        PoligonColor = tenantApologiaPoligono.PoligonColor,
                        TenantParentId = tenantApologiaPoligono.TenantParentId,
                        TenantParent = tenantApologiaPoligono.TenantParent,
                        TipoIdentidad = tenantApologiaPoligono.TipoIdentidad,
                        NombreApellidos = tenantApologiaPoligono.NombreApellidos,
                        Identidad = tenantApologiaPoligono.Identidad,
                        particionC = tenantApologiaPoligono.particionC,
                        particion = tenantApologiaPoligono.particion,
                        propietario = tenantApologiaPoligono.propietario,
                        ubicacion = tenantApologiaPoligono.ubicacion,
                        Salvoconducto = tenantApologiaPoligono.Salvoconducto,
                        FechaSalvaConducto = tenantApologiaPoligono.FechaSalvaConducto,
                        Razon = tenantApologiaPoligono.Razon,
                        Texto = tenantApologiaPoligono.Texto,
                        TenantIdApologiaPoligono = tenantApologiaPoligono.TenantId
                    };
                    //Agregarlo a la lista
                    list.Add(tenantPolygonPoint);
                }
            }

            //Se convierte en formato Json los datos
            // The shape is {"data":[...]}. An empty array is returned when no rows match, except
            // for the early null above.
            return Newtonsoft.Json.JsonConvert.SerializeObject(new { data = list });
        }
    }
}
