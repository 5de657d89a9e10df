/*
 * Generic response that returns a workflow element typed by the struct T. It has no data-contract
 * attributes, unlike its siblings.
 */
using Bratera.Service;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.WebService
{
    public class UpdateWfElementStateResponse<T> : BaseResponse where T:struct
    {
        /// <summary>
        /// Typed as an interface, so the concrete element type is fixed by whoever builds the
        /// response.
        /// </summary>
        public IWfElement<T> WfElement { get; set; }

        public UpdateWfElementStateResponse(ResultCodeEnum code, string message, IWfElement<T> wfElement = null) : base(code, message)
        {
            WfElement = wfElement;
        }

        public UpdateWfElementStateResponse() : base()
        {
        }
    }
}
