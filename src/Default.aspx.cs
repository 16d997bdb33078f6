/*
 * A page that is its own news archive view, bound to TopNewsPresenter.
 */
using WebFormsMvp;
using WebFormsMvp.Contrib.Views;
using WebFormsMvp.Web;
using Umbraco.ElsaTro.UnitTesting.Presenters;

namespace Umbraco.ElsaTro.UnitTesting
{
    [PresenterBinding(typeof(TopNewsPresenter))]
    public class Default : MvpPage<NewsArchiveModel>, INewsArchiveView
    {
    }
}
