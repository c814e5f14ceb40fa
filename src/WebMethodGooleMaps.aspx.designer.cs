namespace Sigee
{
    public partial class WebMethodGooleMaps
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    }
}
