/*
 * A typed view of a filtering decorator that keeps its wrapped logger and filter and reports
 * TEmitterType as emitter.
 */
namespace Bratera.Foundations.Logger
{
    internal class TypedFilterLoggerDecorator<TEmitterType> :
        FilterLoggerDecorator,
        ILogger<TEmitterType>
        where TEmitterType : class
    {
        public TypedFilterLoggerDecorator(FilterLoggerDecorator otherLogger)
            : base(typeof(TEmitterType), otherLogger)
        {
        }
    }
}
