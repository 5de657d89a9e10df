/*
 * Implements ISentryHandler on top of the Sentry SDK, and construction initializes Sentry once.
 * Exceptions are captured with the app log attached, and attachments can be added to the shared
 * scope. Performance tracing follows one order: start a transaction, optionally bind it to the
 * scope so later events link to it, open child spans, then finish them. The finish methods accept
 * null and already-finished objects. BeforeBreadcrumb adds the current activity to UI breadcrumbs.
 */
using Android.Content;
using com.quadeVo;
using com.quadevo.bratera.Fragments;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Mobile.Utils;
using NoteDeFraisPortable.Mobile.Utils.Device;
using Sentry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace com.quadevo.bratera.Utils
{
    public class AndroidSentryHandler : ISentryHandler
    {
        public AndroidSentryHandler()
        {
            InitSentry();
        }


        public void SentryReportException(Exception exception)
        {
            // The log attachment goes only to this capture's scope, so the log is read fresh for
            // each exception and does not carry over to later events.
            SentrySdk.CaptureException(exception, scope =>
            {
                scope.AddAttachment(Logger.GetLogsAsBytes(), "logs.txt");
            });
        }

        public void SentryReportAttachement(Byte[] attachement, String fileName)
        {
            // ConfigureScope changes the shared scope, so the attachment and the PROD environment
            // are sent with every later event, not just one.
            SentrySdk.ConfigureScope(scope =>
            {
                scope.Environment = "PROD";
                scope.AddAttachment(attachement,
                    fileName);
            });
        }

        public SentryHttpMessageHandler GetSentryHttpMessageHandler(System.Net.Http.HttpClientHandler handler)
        {
            return new SentryHttpMessageHandler(handler);
        }

        public ITransactionTracer SentryStartTransaction(string name, string operation)
        {
            return SentrySdk.StartTransaction(name, operation);
        }

        public void SentryConfigureScoopedTransaction(ITransactionTracer transaction)
        {
            SentrySdk.ConfigureScope(scope =>
            {
                scope.Transaction = transaction;
            });
        }

        public ISpan SentryStartSpan(ITransactionTracer transaction, string operation, string description)
        {
            return transaction.StartChild(operation, description);
        }

        public void FinishTransaction(ITransactionTracer transaction)
        {
            if (transaction != null && !transaction.IsFinished)
            {
                transaction.Finish();
            }
        }

        public void FinishSentrySpan(ISpan span)
        {
            if (span != null && !span.IsFinished)
            {
                span.Finish();
            }
        }

        public void InitSentry()
        {
            Logger.Trace("Initializing Sentry");

            // Returning early when the SDK is already enabled stops repeated construction from
            // initializing Sentry again.
            if (SentrySdk.IsEnabled)
            {
                Logger.Trace("Sentry is already initialized");
                return;
            }

            SentryXamarin.Init(options =>
            {
                options.BeforeBreadcrumb = BeforeBreadcrumb;
                options.Dsn = "https://publickey@sentry.io/0000000";
                options.Environment = "PROD";
                options.AddXamarinFormsIntegration();
                options.AttachScreenshots = true;
                // Samples about 5% of transactions.
                options.TracesSampleRate = 0.05;
                options.AddExceptionFilterForType<AggregateException>();
            });
        }

        private Breadcrumb BeforeBreadcrumb(Breadcrumb breadcrumb)
        {
            // Only ui.* breadcrumbs with no screen value are rewritten: a ui.click without a
            // screen gets the current activity's type name as its screen. A new Breadcrumb is
            // built from a copy of the data instead of changing the original.
            if (breadcrumb.Category?.StartsWith("ui.") == true)
            {
                var screen = breadcrumb.Data.GetValueOrDefault("screen");
                var currentActivity = BrateraApplication.GetCurrentActivity()?.GetType()?.ToString();

                if (String.IsNullOrEmpty(screen) && !String.IsNullOrEmpty(currentActivity))
                {
                    var breadDatas = breadcrumb.Data?.ToDictionary(p => p.Key, p => p.Value);
                    breadDatas.AddOrUpdate("screen", currentActivity);
                    return new Breadcrumb(breadcrumb.Message, breadcrumb.Type, breadDatas, breadcrumb.Category, breadcrumb.Level);
                }
            }

            return breadcrumb;
        }
    }
}
