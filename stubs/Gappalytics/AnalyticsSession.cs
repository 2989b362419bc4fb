// Stands in for Gappalytics (a Google Analytics client, not served on NuGet). An analytics service
// is not rebuilt: a page-view request is made and its custom variables taken, and nothing is sent.
using System;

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
        }

        public IAnalyticsPageViewRequest CreatePageViewRequest(string url, string title)
        {
            return new PageViewRequest();
        }

        private class PageViewRequest : IAnalyticsPageViewRequest
        {
            public void SetCustomVariable(int position, string key, string value)
            {
            }

            public void Send()
            {
            }
        }
    }
}
