/*
 * Keeps one HttpDataService per HTTP request in HttpContext.Current.Items under a fixed key,
 * creating it on first access through Instance. That instance lazily builds a NewsService and
 * disposes it in Dispose.
 */
using System;
using System.Linq;
using System.Web;
using WebFormsMvp.Contrib.Data.Services;

namespace Umbraco.ElsaTro.UnitTesting
{
    public class HttpDataService : IDisposable
    {
        private const string CONTEXT_KEY = "HttpDataService";

        #region Singleton

        private static object locker = new object();

        public static HttpDataService Instance
        {
            get
            {
                if (!HttpContext.Current.Items.Contains(CONTEXT_KEY))
                {
                    lock (locker)
                    {
                        // Checked again inside the lock so a second caller does not call Add with
                        // the same key, which would throw.
                        if (!HttpContext.Current.Items.Contains(CONTEXT_KEY))
                            HttpContext.Current.Items.Add(CONTEXT_KEY, new HttpDataService());
                    }
                }

                // The "as" cast returns null if the key holds another type.
                return HttpContext.Current.Items[CONTEXT_KEY] as HttpDataService;
            }
        }

        private HttpDataService()
        {
        }

        #endregion


        private INewsService _newsService;

        public INewsService NewsService
        {
            get
            {
                if (_newsService == null)
                {
                    _newsService = new NewsService();
                }
                return _newsService;
            }
        }

        // Called when the request ends (Global.asax), so the news service and its context do not outlive it.
        public void Dispose()
        {
            // The null check lets Dispose run even when NewsService was never read.
            if (_newsService != null) { _newsService.Dispose(); }
        }
    }
}
