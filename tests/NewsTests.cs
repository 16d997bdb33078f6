/*
 * xUnit tests of the news presenter, the news service, the demo data context and per-request
 * scoping. They read either content written to temp files or the site's default content file. The
 * View class plays the page and raises Load on demand, and NewRequest gives HttpContext.Current a
 * fresh context so that a test can start a new request scope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Ninject;
using umbraco.Linq.Core.Node;
using Umbraco.ElsaTro.UnitTesting;
using Umbraco.ElsaTro.UnitTesting.Presenters;
using WebFormsMvp.Contrib.Data.Services;
using WebFormsMvp.Contrib.Views;
using Xunit;

public class NewsTests
{
    /// <summary>
    /// These are the headlines the tests expect from the default content file.
    /// </summary>
    static readonly string[] SiteHeadlines = { "Site launched", "Winter opening hours" };

    class View : INewsArchiveView
    {
        public event EventHandler Load;
        public NewsArchiveModel Model { get; } = new NewsArchiveModel();
        public void RaiseLoad() { Load?.Invoke(this, EventArgs.Empty); }
    }

    static void NewRequest()
    {
        // A new HttpContext is a new scope for OnePerRequestBehavior, which scopes on
        // HttpContext.Current.
        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(TextWriter.Null));
    }

    // Containers A and B; A's article holds a nested one.
    static string WriteContent()
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, @"<root><node id='1' nodeTypeAlias='Container' nodeName='A'>
<node id='2' nodeTypeAlias='News Article' nodeName='A1'><node id='3' nodeTypeAlias='News Article' nodeName='A2'/></node></node>
<node id='4' nodeTypeAlias='Container' nodeName='B'><node id='5' nodeTypeAlias='News Article' nodeName='B1'/></node></root>");
        return path;
    }

    [Fact]
    public void PresenterFromKernelFillsModelOnLoadUntilReleased()
    {
        var kernel = new NinjectKernel();
        var view = new View();
        var presenter = kernel.Create(typeof(TopNewsPresenter), typeof(View), view);
        view.RaiseLoad();
        Assert.Equal(SiteHeadlines, view.Model.NewsArticles.Select(a => a.Headline));
        Assert.All(view.Model.NewsArticles, a => Assert.Equal("Kim", a.AuthorName));
        // Release unhooks Load, so after the model is cleared a further Load leaves it null.
        kernel.Release(presenter);
        view.Model.NewsArticles = null;
        view.RaiseLoad();
        Assert.Null(view.Model.NewsArticles);
    }

    [Fact]
    public void ServiceReadsGivenFileUntilDisposed()
    {
        IEnumerable<string> headlines;
        using (INewsService service = new NewsService(WriteContent()))
        {
            // Select is lazy, so nothing is read until the assertion below enumerates it inside
            // the using block.
            headlines = service.GetNewsArticles().Select(a => a.Headline);
            // Descendants also takes nested articles, in document order: A1, then A2 inside it,
            // then B1.
            Assert.Equal(new[] { "A1", "A2", "B1" }, headlines);
        }
        // Enumerating again after Dispose reads the content anew, which is expected to throw.
        Assert.Throws<ObjectDisposedException>(() => headlines.ToList());
    }

    [Fact]
    public void ArticleByIdHasItsContentOrIsNull()
    {
        INewsService service = new NewsService();
        // Ids 1052 and 1050 refer to the default content file, and 1050 is expected to give null.
        var article = (NewsArticle)service.GetNewsArticle(1052);
        Assert.Equal("Shorter days from December.", article.ShortDescription);
        Assert.Equal("<p>We open at ten until March.</p>", article.Body);
        Assert.Equal(new DateTime(2026, 12, 1, 8, 0, 0), article.PublishedDate);
        Assert.Null(service.GetNewsArticle(1050));
    }

    [Fact]
    public void ContainerHasOnlyItsChildArticles()
    {
        var context = new DemoDataContext(new NodeDataProvider(WriteContent(), false));
        Assert.Equal(new[] { "A", "B" }, context.Containers.Select(c => c.Name));
        // Only direct child nodes count, so A gives A1 but not A2, which is nested under A1.
        Assert.Equal(new[] { "A1" }, context.Containers.First().NewsArticles.Select(a => a.Headline));
    }

    [Fact]
    public void HttpDataServiceIsOnePerRequest()
    {
        NewRequest();
        var instance = HttpDataService.Instance;
        // Within one request the instance and its NewsService stay the same. After Dispose, its
        // earlier query throws, and a new request gives a new instance.
        Assert.Same(instance, HttpDataService.Instance);
        Assert.Same(instance.NewsService, instance.NewsService);
        var headlines = instance.NewsService.GetNewsArticles().Select(a => a.Headline);
        Assert.Equal(SiteHeadlines, headlines);
        HttpDataService.Instance.Dispose();
        Assert.Throws<ObjectDisposedException>(() => headlines.ToList());
        NewRequest();
        Assert.NotSame(instance, HttpDataService.Instance);
    }

    [Fact]
    public void KernelGivesOneNewsServicePerRequest()
    {
        var kernel = new NinjectKernel();
        NewRequest();
        // Repeated gets share one service within a request, and NewRequest changes the scope and
        // so the service.
        var service = kernel.Get<INewsService>();
        Assert.Same(service, kernel.Get<INewsService>());
        NewRequest();
        Assert.NotSame(service, kernel.Get<INewsService>());
    }

    [Fact]
    public void ArticleRaisesChangeEventsOnlyForNewValues()
    {
        var article = new NewsArticle();
        var events = new List<string>();
        article.PropertyChanging += (s, e) => events.Add("changing");
        article.PropertyChanged += (s, e) => events.Add(e.PropertyName);
        // Setting values equal to a new article's raises nothing. Each later change raises
        // changing, then changed with the property name.
        article.ShortDescription = null;
        article.Body = null;
        article.PublishedDate = default(DateTime);
        Assert.Empty(events);
        article.ShortDescription = "s";
        article.Body = "b";
        article.PublishedDate = DateTime.Today;
        Assert.Equal(new[] { "changing", "ShortDescription", "changing", "Body", "changing", "PublishedDate" }, events);
    }
}
