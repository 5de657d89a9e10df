/*
 * Exercises the logging foundations: sampling wrappers that decide per trace whether to forward to
 * an inner logger, a filter collection asked in priority order where the first non-null opinion
 * wins, and fluent helpers that add filters, destinations and trace initializers to a host. The
 * nested test doubles make each effect observable: a logger recording traces into a list shared by
 * all its rebranded copies, a filter with a fixed opinion that counts its calls, and a host
 * exposing the three collections.
 */
using System;
using System.Collections.Generic;
using Bratera.Foundations.Logger;
using Bratera.Foundations.Logger.Dispatch;
using Bratera.Foundations.Logger.Filters;
using Bratera.Foundations.Logger.Initialization;
using Bratera.Foundations.Logger.Traces;
using Xunit;

namespace NoteDeFraisPortable.Tests.Foundations
{
    public class LoggerTests
    {
        private class RecordingLogger : ILogger
        {
            public readonly List<ILogTrace> Traces;
            public RecordingLogger(List<ILogTrace> traces = null, Type emitter = null) { Traces = traces ?? new List<ILogTrace>(); EmitterType = emitter; }
            public Type EmitterType { get; }
            public void LogTrace(ILogTrace trace) => Traces.Add(trace);
            public ILogger AsLogger(Type emitterType = null) => new RecordingLogger(Traces, emitterType);
            /// <summary>
            /// This throws, so the passing rebranding test shows that the sampling wrapper builds
            /// its typed logger without calling this method.
            /// </summary>
            public ILogger<T> AsLoggerFor<T>() where T : class => throw new NotSupportedException();
        }

        private class Opinion : ILoggerFilter
        {
            private readonly bool? _opinion;
            public int Calls;
            public Opinion(bool? opinion) { _opinion = opinion; }
            /// <summary>
            /// The call count lets a test prove that filters after the deciding one are never
            /// asked.
            /// </summary>
            public bool? ShouldLogTrace(ILogTrace trace) { Calls++; return _opinion; }
        }

        private class Host : IWithFilters, IWithDestinations, IWithTraceInitializers
        {
            /// <summary>
            /// A real sorted collection is used, so AddFilter is checked against the collection's
            /// own duplicate-level rule.
            /// </summary>
            public ILoggerFilterCollection Filters { get; } = new SortedLoggerFilterCollection();
            public IList<ILoggerDestination> Destinations { get; } = new List<ILoggerDestination>();
            public IList<ILogTraceInitializer> TraceInitializers { get; } = new List<ILogTraceInitializer>();
        }

        private class Destination : ILoggerDestination
        {
            public void LogTrace(ILogTrace trace) { }
        }

        private static readonly MessageTrace Trace = new MessageTrace("m", LogSeverityLevel.Information);

        [Fact]
        public void Job_ConditionalSamplingDropsOnlyRejectedTraces()
        {
            var inner = new RecordingLogger();
            // The condition returns false to drop Debug traces and null to abstain, and an
            // abstained trace is forwarded.
            var logger = inner.WithConditionalSampling(t => t.SeverityLevel == LogSeverityLevel.Debug ? false : (bool?)null);

            logger.LogDebug("noise");
            logger.LogError("kept");

            Assert.Equal("kept", Assert.Single(inner.Traces).Content);
        }

        [Theory]
        [InlineData(0.0, 0)]
        [InlineData(1.0, 50)]
        public void RateSampling_BoundsDropOrKeepEverything(double rate, int kept)
        {
            var inner = new RecordingLogger();
            var logger = inner.WithRateSampling(rate);
            for (var i = 0; i < 50; i++)
                logger.LogInformation("x");

            // Only the two bounds give an exact count: rate 0 keeps none of the 50 traces and rate
            // 1 keeps all of them.
            Assert.Equal(kept, inner.Traces.Count);
        }

        [Fact]
        public void Sampling_RejectsBadRateNullConditionAndNullLogger()
        {
            // The rate must lie between 0 and 1 inclusive, so values just past either bound throw.
            Assert.Throws<ArgumentException>(() => new RecordingLogger().WithRateSampling(1.01));
            Assert.Throws<ArgumentException>(() => new RecordingLogger().WithRateSampling(-0.01));
            Assert.Throws<ArgumentNullException>(() => new RecordingLogger().WithConditionalSampling(null));
            Assert.Throws<ArgumentNullException>(() => ((ILogger)null).WithRateSampling(0.5));
        }

        [Fact]
        public void RebrandedSampledLoggers_KeepTheFilter()
        {
            var inner = new RecordingLogger();
            // The condition rejects everything, so any trace reaching the inner list would mean a
            // rebranded logger lost the filter.
            var sampled = inner.WithConditionalSampling(_ => false);

            var typed = sampled.AsLoggerFor<LoggerTests>();
            var other = sampled.AsLogger(typeof(string));
            typed.LogError("a");
            other.LogError("b");

            // Rebranding changes only the emitter type; the filter still drops both traces.
            Assert.Equal(typeof(LoggerTests), typed.EmitterType);
            Assert.Equal(typeof(string), other.EmitterType);
            Assert.Empty(inner.Traces);
        }

        [Fact]
        public void FilterCollection_AsksInPriorityOrderAndStopsAtFirstOpinion()
        {
            // Levels go in as 5, 1, 2. The collection asks level 1, which abstains, then level 2,
            // which says false, and stops there, so the true at level 5 is never consulted.
            var late = new Opinion(true);
            var filters = new SortedLoggerFilterCollection();
            filters.Add(5, late);
            filters.Add(1, new Opinion(null));
            filters.Add(2, new Opinion(false));

            Assert.False(filters.ShouldLogTrace(Trace));
            Assert.Equal(0, late.Calls);
        }

        [Fact]
        public void FilterCollection_LogsWhenAllAbstainOrEmpty()
        {
            var filters = new SortedLoggerFilterCollection();
            // An empty collection, or one where every filter abstains, defaults to logging.
            Assert.True(filters.ShouldLogTrace(Trace));

            filters.Add(1, new Opinion(null));
            Assert.True(filters.ShouldLogTrace(Trace));
        }

        [Fact]
        public void FilterCollection_RejectsDuplicateLevelAndNulls()
        {
            var filters = new SortedLoggerFilterCollection();
            // Levels are doubles, so fractional priorities are allowed.
            filters.Add(1.5, new Opinion(null));

            // A second filter at an existing level throws ArgumentException whose message names
            // the level and which wraps the underlying exception.
            var ex = Assert.Throws<ArgumentException>(() => filters.Add(1.5, new Opinion(true)));
            Assert.Contains("1.5", ex.Message);
            Assert.NotNull(ex.InnerException);
            Assert.Throws<ArgumentNullException>(() => filters.Add(2, null));
            Assert.Throws<ArgumentNullException>(() => filters.ShouldLogTrace(null));
        }

        [Fact]
        public void FilterCollection_RemoveByFilterClearsEveryLevel()
        {
            var shared = new Opinion(false);
            var filters = new SortedLoggerFilterCollection();
            filters.Add(1, shared);
            filters.Add(2, new Opinion(true));
            filters.Add(3, shared);

            // Removing by instance clears the filter from every level it holds, here 1 and 3, and
            // removing a level with no filter does not throw.
            filters.Remove(shared);
            filters.Remove(42);

            // Enumeration yields tuples whose Item1 is the level, and only level 2 is left.
            Assert.Equal(2, Assert.Single(filters).Item1);
        }

        [Fact]
        public void AddFilter_ChainsIntoTheHostCollection()
        {
            // AddFilter returns the host for chaining. Level 1 is asked first and says true, so
            // the false at level 2 is never reached.
            var host = new Host().AddFilter(2, new Opinion(false)).AddFilter(1, new Opinion(true));

            Assert.True(host.Filters.ShouldLogTrace(Trace));
            Assert.Throws<ArgumentException>(() => host.AddFilter(1, new Opinion(null)));
        }

        [Fact]
        public void AddDestinationAndInitializer_NeverAddNullOrUnconfigured()
        {
            var host = new Host();

            // Null arguments throw ArgumentNullException, and a failing configure callback lets
            // its own exception through. The collections stay empty afterwards, so a destination
            // is stored only once its callback succeeds.
            Assert.Throws<ArgumentNullException>(() => host.AddDestination((ILoggerDestination)null));
            Assert.Throws<ArgumentNullException>(() => host.AddDestination<Host, Destination>(null, _ => { }));
            Assert.Throws<InvalidOperationException>(() => host.AddDestination(new Destination(), _ => throw new InvalidOperationException()));
            Assert.Throws<ArgumentNullException>(() => host.AddTraceInitializer(null));
            Assert.Empty(host.Destinations);
            Assert.Empty(host.TraceInitializers);

            // The helper returns the host, so the added destination can be checked in one
            // expression.
            Assert.Single(host.AddDestination(new Destination(), d => { }).Destinations);
        }
    }
}
