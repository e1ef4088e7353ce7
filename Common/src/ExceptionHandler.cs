/*
 * Routes exceptions from the app. Failed server requests go to whichever sync component the app
 * settings select. Other exceptions are reported to analytics, except in debug builds. When a sync
 * component passes a null exception, it is replaced with a TimeoutException that names the entity
 * type, and that exception is reported.
 */
using System;
using Pelravel.MobileServices;
using Common.Helpers;
using Pelravel.MobileServices.Abstractions;
using Common.Models.Generated;
using Common.Sync;

namespace Common
{
    public class ExceptionHandler
    {
        private static ExceptionHandler _instance;

        public static ExceptionHandler Instance
        {
            get
            {
                // Creates the shared instance on first access and returns that same instance
                // afterwards.
                return _instance ?? (_instance = new ExceptionHandler());
            }
        }

        public void HandleFailedRequest(FailedRequestException e)
        {
            // Only one sync component is notified, chosen by the UseNewSync setting.
            if (DependencyManager.GetService<IAppSettings>().UseNewSync)
            {
                SyncDataController.Instance.NotifyFailedRequest(e);
            }
            else
            {
                MainSync.Instance.NotifyFailedRequest(e);
            }
        }

        public void ReportException(Exception e, Action<Exception> sendAnalytics = null)
        {
            // Debug builds report nothing, and a null exception is dropped here.
            if (ShouldProcessException(e) && e != null)
            {
                ////if we are overriding the analytics call, send it.
                if (sendAnalytics != null)
                {
                    // A caller-supplied delegate replaces the default analytics report entirely.
                    sendAnalytics(e);
                }
                else
                {
                    AnalyticsDataCollection d = new AnalyticsDataCollection();

                    // The default report carries an empty data collection.
                    CrossAnalytics.Current.Report(e, d);
                }
            }
        }

        public bool ShouldProcessException(Exception e)
        {
            if (EntityHelpers.IsDebug)
            {
                return false;
            }

            return true;
        }

        public void HandleSyncComponentException(Exception e, string entityType)
        {
            if (e != null)
            {
                // Failed requests go to sync handling instead of analytics, so the method returns
                // early.
                if (e as FailedRequestException != null)
                {
                    HandleFailedRequest(e as FailedRequestException);
                    return;
                }
            }
            else
            {
                // A null exception is treated as a timeout, and the message names the failing
                // entity type.
                e = new TimeoutException("The request timed out and was not able to complete communications with the server. The entity type that failed was "
                    + entityType, e);
            }

            ReportException(e);
        }
    }
}
