/*
 * Top-news presenter that takes over the news archive presenter's behaviour, passing its view and
 * news service to the base unchanged.
 */
using WebFormsMvp;
using WebFormsMvp.Contrib.Views;
using WebFormsMvp.Contrib.Presenters;
using WebFormsMvp.Contrib.Data.Services;
using WebFormsMvp.Contrib.Data.Models;
using WebFormsMvp.Contrib.Ninject;

namespace Umbraco.ElsaTro.UnitTesting.Presenters
{
	// This presenter is an extension of WebFormsMvp.Contrib.Presenters.NewsArchivePresenter.

	public class TopNewsPresenter : NewsArchivePresenter
	{

		public TopNewsPresenter(INewsArchiveView view, INewsService service)
			: base(view, service) { }

		/// <summary>
		/// Only forwards to the base release and adds nothing of its own.
		/// </summary>
		public override void ReleaseView()
		{
			base.ReleaseView();
		}
	}
}
