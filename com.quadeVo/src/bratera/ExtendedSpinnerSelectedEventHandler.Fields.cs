using Bratera.Service.Common;
using com.quadeVo;

namespace com.quadevo.bratera
{
    public partial class ExtendedSpinnerSelectedEventHandler<T> where T : class, IWithName
    {
        /// <summary>
        /// The spinner whose touched selections this handler passes on.
        /// </summary>
        private readonly AndroidSpinner<T> extendedSpinner;
    }
}
