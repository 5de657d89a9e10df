// Watches the app's HTTP requests (the System.Net.Http event source of this process): how many are under
// way and when the last one started or ended, so that waiting for the app to settle also waits for its
// calls to the server and the short pauses between its retries.
using System;
using System.Diagnostics.Tracing;
using System.Threading;

sealed class HttpWatch : EventListener
{
    int underWay;
    long lastChange = DateTime.UtcNow.Ticks;

    public int UnderWay
    {
        get { return Volatile.Read(ref underWay); }
    }

    public DateTime LastChange
    {
        get { return new DateTime(Interlocked.Read(ref lastChange), DateTimeKind.Utc); }
    }

    protected override void OnEventSourceCreated(EventSource eventSource)
    {
        if (eventSource.Name == "System.Net.Http")
            EnableEvents(eventSource, EventLevel.Informational);
    }

    protected override void OnEventWritten(EventWrittenEventArgs eventData)
    {
        switch (eventData.EventName)
        {
            case "RequestStart":
                Interlocked.Increment(ref underWay);
                break;
            case "RequestStop":
                Interlocked.Decrement(ref underWay);
                break;
            default:
                return;
        }
        Interlocked.Exchange(ref lastChange, DateTime.UtcNow.Ticks);
    }
}
