<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        WebFormsMvp.Binder.PresenterBinder.Factory = new Umbraco.ElsaTro.UnitTesting.NinjectKernel();
    }

    void Application_EndRequest(object sender, EventArgs e)
    {
        Umbraco.ElsaTro.UnitTesting.HttpDataService.Instance.Dispose();
    }
</script>
