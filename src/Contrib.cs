/*
 * Defines news contracts, an archive presenter and an abstract Ninject kernel that is the
 * presenter factory. Create builds a presenter with the given view as its view constructor
 * argument, and the kernel resolves the rest, such as the service, from the bindings made in
 * SetupBindings. The presenter fills the view's model with the service's articles on each Load
 * until Release has it unhook Load.
 */
using System;
using System.Collections.Generic;
using Ninject;
using Ninject.Parameters;
using WebFormsMvp;
using WebFormsMvp.Binder;
using WebFormsMvp.Contrib.Data.Models;
using WebFormsMvp.Contrib.Data.Services;
using WebFormsMvp.Contrib.Views;

namespace WebFormsMvp.Contrib.Data.Models
{
    public interface INewsArticle
    {
        string Headline { get; }
        Uri Link { get; }
        string AuthorName { get; }
    }
}

namespace WebFormsMvp.Contrib.Data.Services
{
    public interface INewsService : IDisposable
    {
        IEnumerable<INewsArticle> GetNewsArticles();
        INewsArticle GetNewsArticle(int id);
    }
}

namespace WebFormsMvp.Contrib.Views
{
    public class NewsArchiveModel
    {
        public IEnumerable<INewsArticle> NewsArticles { get; set; }
    }

    public interface INewsArchiveView : IView<NewsArchiveModel> { }
}

namespace WebFormsMvp.Contrib.Presenters
{
    public class NewsArchivePresenter : Presenter<INewsArchiveView>
    {
        private readonly INewsService service;

        public NewsArchivePresenter(INewsArchiveView view, INewsService service)
            : base(view)
        {
            this.service = service;
            View.Load += View_Load;
        }

        private void View_Load(object sender, EventArgs e)
        {
            // The sequence is stored as returned, not copied, so a lazy sequence is read only when
            // the model is enumerated.
            View.Model.NewsArticles = service.GetNewsArticles();
        }

        public override void ReleaseView()
        {
            View.Load -= View_Load;
        }
    }
}

namespace WebFormsMvp.Contrib.Ninject
{
    // A Ninject kernel that is the presenter factory; subclasses bind their services in SetupBindings.
    public abstract class MvpPresenterKernel : StandardKernel, IPresenterFactory
    {
        protected MvpPresenterKernel()
        {
            // This runs from the base constructor, so an override sees nothing that its subclass's
            // constructor body sets.
            SetupBindings();
        }

        public abstract void SetupBindings();

        public IPresenter Create(Type presenterType, Type viewType, IView view)
        {
            return (IPresenter)this.Get(presenterType, new ConstructorArgument("view", view));
        }

        public void Release(IPresenter presenter)
        {
            presenter.ReleaseView();
            // The call is qualified with base because an unqualified Release(presenter) would call
            // this method again.
            base.Release(presenter);
        }
    }
}
