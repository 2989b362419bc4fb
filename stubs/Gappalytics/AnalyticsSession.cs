// Stands in for Gappalytics (a Google Analytics client, not served on NuGet). An analytics service
// is not rebuilt: a page-view request keeps its page and custom variables, and Send only marks it
// as sent; nothing leaves the machine.
using System;
using System.Collections.Generic;

namespace Gappalytics.Core
{
    public interface IAnalyticsPageViewRequest
    {
        void SetCustomVariable(int position, string key, string value);
        void Send();
    }

    public class AnalyticsSession
    {
        public AnalyticsSession(string clientDeviceId, string trackingId, int randomNumber, int visitCount, DateTime firstVisit)
        {
            TrackingId = trackingId;
            VisitCount = visitCount;
        }

        public string TrackingId { get; }
        public int VisitCount { get; }

        public IAnalyticsPageViewRequest CreatePageViewRequest(string url, string title)
        {
            return new PageViewRequest(url, title);
        }

        private class PageViewRequest : IAnalyticsPageViewRequest
        {
            private readonly Dictionary<int, KeyValuePair<string, string>> _variables = new Dictionary<int, KeyValuePair<string, string>>();

            public PageViewRequest(string url, string title)
            {
                Url = url;
                Title = title;
            }

            public string Url { get; }
            public string Title { get; }
            public bool Sent { get; private set; }

            public void SetCustomVariable(int position, string key, string value)
            {
                _variables[position] = new KeyValuePair<string, string>(key, value);
            }

            public void Send()
            {
                Sent = true;
            }
        }
    }
}
