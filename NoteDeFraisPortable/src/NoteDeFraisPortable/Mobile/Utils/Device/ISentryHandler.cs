using System;
using System.Net.Http;
using Sentry;

namespace NoteDeFraisPortable.Mobile.Utils.Device
{
    /// <summary>
    /// Allowed toast type to appera
    /// </summary>
    public enum ToastType
    {
        /// <summary>
        /// Default uses the built-in toast style; Custom uses a styled one.
        /// </summary>
        Default,
        Custom,
        Regular = Custom,
        Error = Custom
    }

    /// <summary>
    /// Abstraction over Sentry crash and performance reporting, so shared code does not depend on
    /// the platform setup.
    /// </summary>
    public interface ISentryHandler
    {
        /// <summary>
        /// Si an exception is throw and past throw this method, no log appare on report crash alert of the user
        /// </summary>
        /// <param name="exception">Exception to report to sentry.io</param>
        void SentryReportException(Exception exception);

        /// <summary>
        /// to have the report crash of the user and see the log content go to client report crash sentry.io 
        /// go to attachments paramter and find the log file
        /// </summary>
        /// <param name="attachement">array byte of type e.g. log, image</param>
        /// <param name="fileName">file name to put in sentry.io with attachement</param>
        void SentryReportAttachement(byte[] attachement, string fileName);

        /// <summary>
        /// Initialization of sentry, it is used in for two scenario :
        /// Normal context of running app (appdelegate)
        /// When application child of app was called (screenshard...)
        /// </summary>    
        void InitSentry();

        /// <summary>
        /// Start Performance monitoring and handling main indicatif about the performance of the profiling session
        /// </summary>
        /// <param name="name">name of the transaction</param>
        /// <param name="operation">operation of the span</param>
        /// <returns>Transaction Item</returns>
        ITransactionTracer SentryStartTransaction(string name, string operation);

        /// <summary>
        /// Set the tag performance on scoop, indentifiable on the list of all Events, tags used : environmentname, country tag, and maintag for this panel
        /// </summary>
        /// <param name="transaction">Sentry item transaction to use</param>
        void SentryConfigureScoopedTransaction(ITransactionTracer transaction);

        /// <summary>
        /// Create the small task liked a Transaction with her child (span), to track the component of the transaction like loading page, checking file existing ...
        /// </summary>
        /// <param name="transaction">Transaction item where the span need to be created like a child of the transacion</param>
        /// <param name="operation">operation of the span</param>
        /// <param name="description">description of the opperation</param>
        /// <returns>Span item</returns>
        ISpan SentryStartSpan(ITransactionTracer transaction, string operation, string description);

        /// <summary>
        /// Terminate Transaction and send to sentry.io the result
        /// </summary>
        /// <param name="transaction">Transaction item to terminate and send the result to sentry.</param>
        void FinishTransaction(ITransactionTracer transaction);

        /// <summary>
        /// Terminate Performance element Span
        /// </summary>
        /// <param name="span"></param>
        void FinishSentrySpan(ISpan span);

        /// <summary>
        /// Wraps the given HttpClientHandler so HTTP calls are traced by Sentry.
        /// </summary>
        SentryHttpMessageHandler GetSentryHttpMessageHandler(HttpClientHandler handler);
    }
}
