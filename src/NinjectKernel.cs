using Ninject.Core;
using Ninject.Core.Behavior;
using WebFormsMvp.Contrib.Ninject;
using WebFormsMvp.Contrib.Data.Services;
using Umbraco.ElsaTro.UnitTesting;

namespace Umbraco.ElsaTro.UnitTesting
{
    /// <summary>
    /// Kernel implementation of MvpPresenterKernel, binds the demo news service
    /// </summary>
    public class NinjectKernel : MvpPresenterKernel
    {
        public NinjectKernel()
        {

        }

        public override void SetupBindings()
        {
            // One NewsService per web request, so the umbraco.Linq context is shared within a
            // request and not reused across requests.
            Bind<INewsService>().To<NewsService>().Using<OnePerRequestBehavior>();
        }
    }
}
