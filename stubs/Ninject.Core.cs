// Stand-in for Ninject 1's Ninject.Core binding API, handing on to Ninject 3's scoping.
using System.Web;
using Ninject.Activation;
using Ninject.Core.Behavior;
using Ninject.Syntax;

namespace Ninject.Core.Behavior
{
    // One instance per web request: the scope is the current HttpContext.
    public class OnePerRequestBehavior
    {
        public object GetScope(IContext context) { return HttpContext.Current; }
    }
}

namespace Ninject.Core
{
    public static class BindingSyntaxExtensions
    {
        public static void Using<TBehavior>(this IBindingSyntax syntax) where TBehavior : OnePerRequestBehavior, new()
        {
            syntax.BindingConfiguration.ScopeCallback = new TBehavior().GetScope;
        }
    }
}
