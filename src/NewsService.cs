/*
 * Serves news articles from Umbraco content through umbraco.Linq. NewsService opens a
 * DemoDataContext over a node data provider, and its two query methods read the context's
 * NewsArticles tree. NewsArticle maps a document type's properties to fields and raises change
 * notifications when they change. Container reaches its child articles as a lazily built
 * association tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using WebFormsMvp.Contrib.Data.Services;
using WebFormsMvp.Contrib.Data.Models;
using Umbraco.ElsaTro.UnitTesting;

namespace Umbraco.ElsaTro.UnitTesting
{
    public class NewsService : INewsService
    {

        /// <summary>
        /// Shared with ctx, which is built on it; both are disposed together in Dispose.
        /// </summary>
        private umbraco.Linq.Core.Node.NodeDataProvider dataProvider;
        private DemoDataContext ctx;

        public NewsService()
        {
            dataProvider = new umbraco.Linq.Core.Node.NodeDataProvider();
            ctx = new DemoDataContext(dataProvider);
        }

        public NewsService(string xmlPath)
        {
            // The path points the provider at a given XML source instead of the default one used
            // by the parameterless constructor.
            dataProvider = new umbraco.Linq.Core.Node.NodeDataProvider(xmlPath, false);
            ctx = new DemoDataContext(dataProvider);
        }

        #region INewsService Members

        void IDisposable.Dispose()
        {
            // Each field is null-checked before it is disposed.
            if (dataProvider != null) { dataProvider.Dispose(); }
            if (ctx != null) { ctx.Dispose(); }
        }

        public IEnumerable<INewsArticle> GetNewsArticles()
        {
            // The query is deferred, so the articles are read when the caller enumerates them;
            // that has to happen before this service is disposed.
            return from article in ctx.NewsArticles
                   select article;
        }

        public INewsArticle GetNewsArticle(int id)
        {
            // Returns null when no article has the id; if several match, the first in tree order
            // wins.
            return ctx.NewsArticles.FirstOrDefault(n => n.Id == id);
        }

        #endregion

    }

    #region sandbox classes for umbraco.Linq

    /// <summary>
    /// The UmbracoInfo name ties this class to a document type in the content source.
    /// </summary>
    [umbraco.Linq.Core.DocType]
    [umbraco.Linq.Core.UmbracoInfo("News Article")]
	[System.Runtime.Serialization.DataContract()]
    public class NewsArticle : umbraco.Linq.Core.DocTypeBase, INewsArticle
    {

		private string _ShortDescription;
        private string _Body;
        private DateTime _PublishedDate;

        public NewsArticle() { }

        #region INewsArticle Members

        public string Headline
        {
            // The headline is stored as the node's Name from DocTypeBase, not as a separate
            // property.
            get { return Name; }
            set { Name = value; }
        }

        public Uri Link { get; set; }

        public string AuthorName
        {
            get
            {
                return "Kim";
            }
            set { throw new System.NotImplementedException(); }
        }

        #endregion

		[umbraco.Linq.Core.Property()]
		[umbraco.Linq.Core.UmbracoInfo("ShortDescription", DisplayName = "Short Description", Mandatory = false)]
		public virtual string ShortDescription
		{
			get
			{
				return this._ShortDescription;
			}
			set
			{
				// Notifications fire only on a real change: assigning the same string twice raises
				// nothing the second time.
				if ((_ShortDescription != value))
				{
					// Changing is raised before the field is written and Changed after, with the
					// property name.
					this.RaisePropertyChanging();
					this._ShortDescription = value;
					this.RaisePropertyChanged("ShortDescription");
				}
			}
		}

        [umbraco.Linq.Core.Property()]
        [umbraco.Linq.Core.UmbracoInfo("Body", DisplayName = "Body", Mandatory = false)]
        public virtual string Body
        {
            get
            {
                return this._Body;
            }
            set
            {
                if ((this._Body != value))
                {
                    this.RaisePropertyChanging();
                    this._Body = value;
                    this.RaisePropertyChanged("Body");
                }
            }
        }

        [umbraco.Linq.Core.Property()]
        [umbraco.Linq.Core.UmbracoInfo("PublishedDate", DisplayName = "Article Date", Mandatory = false)]
        public virtual System.DateTime PublishedDate
        {
            get
            {
                return this._PublishedDate;
            }
            set
            {
                if ((this._PublishedDate != value))
                {
                    this.RaisePropertyChanging();
                    this._PublishedDate = value;
                    this.RaisePropertyChanged("PublishedDate");
                }
            }
        }

    }

    public class DemoDataContext : umbraco.Linq.Core.UmbracoDataContext
    {
        public DemoDataContext() { }

        public DemoDataContext(umbraco.Linq.Core.UmbracoDataProvider provider) : base(provider) { }

        public umbraco.Linq.Core.Tree<Container> Containers
        {
            get
            {
                // Each access calls LoadTree again; this context keeps no cached tree.
                return this.LoadTree<Container>();
            }
        }

        public umbraco.Linq.Core.Tree<NewsArticle> NewsArticles
        {
            get
            {
                return this.LoadTree<NewsArticle>();
            }
        }
    }

    [umbraco.Linq.Core.DocType()]
    [umbraco.Linq.Core.UmbracoInfo("Container")]
	[System.Runtime.Serialization.DataContract()]
    public class Container : umbraco.Linq.Core.DocTypeBase
    {

        private umbraco.Linq.Core.AssociationTree<NewsArticle> _NewsArticles;

        public Container() { }

        public umbraco.Linq.Core.AssociationTree<NewsArticle> NewsArticles
        {
            get
            {
                // Built on first read and then reused; assigning null makes the next read rebuild
                // it from ChildrenOfType.
                if ((_NewsArticles == null))
                {
                    _NewsArticles = this.ChildrenOfType<NewsArticle>();
                }
                return _NewsArticles;
            }
            set
            {
                _NewsArticles = value;
            }
        }

    }

    #endregion

}
