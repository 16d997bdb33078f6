// Stand-in for the WebFormsMvp framework, which no registry serves: the members this project calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using WebFormsMvp.Binder;

namespace WebFormsMvp
{
    public interface IView
    {
        event EventHandler Load;
    }

    public interface IView<TModel> : IView
    {
        TModel Model { get; }
    }

    public interface IPresenter
    {
        void ReleaseView();
    }

    public abstract class Presenter<TView> : IPresenter where TView : class, IView
    {
        protected Presenter(TView view) { View = view; }

        public TView View { get; private set; }

        public abstract void ReleaseView();
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class PresenterBindingAttribute : Attribute
    {
        public PresenterBindingAttribute(Type presenterType) { PresenterType = presenterType; }

        public Type PresenterType { get; private set; }
    }
}

namespace WebFormsMvp.Binder
{
    public interface IPresenterFactory
    {
        IPresenter Create(Type presenterType, Type viewType, IView view);
        void Release(IPresenter presenter);
    }

    public static class PresenterBinder
    {
        /// <summary>
        /// When left unset, Factory stays null in this stub and MvpPage throws on Init, unlike
        /// WebFormsMvp, which falls back to a default factory.
        /// </summary>
        public static IPresenterFactory Factory { get; set; }
    }
}

namespace WebFormsMvp.Web
{
    // Creates the presenters of its [PresenterBinding] attributes on Init, with itself as the view; releases them on Unload.
    public abstract class MvpPage<TModel> : Page, IView<TModel> where TModel : new()
    {
        private List<IPresenter> presenters;

        public TModel Model { get; } = new TModel();

        protected override void OnInit(EventArgs e)
        {
            presenters = GetType().GetCustomAttributes(typeof(PresenterBindingAttribute), true)
                .Select(b => PresenterBinder.Factory.Create(((PresenterBindingAttribute)b).PresenterType, GetType(), this)).ToList();
            base.OnInit(e);
        }

        protected override void OnUnload(EventArgs e)
        {
            base.OnUnload(e);
            presenters.ForEach(PresenterBinder.Factory.Release);
        }
    }
}
