/*
 * Wraps one page of a list in a BaseResult, together with a page count and an element count. It
 * can be built empty, from a code and message alone, from explicit values, or by copying a
 * ListAndPagesCountResponse from the service client.
 */
using Bratera.Service;
using Bratera.Service.Client;
using NoteDeFraisPortable.WebService.Api.Interfaces;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace NoteDeFraisPortable.WebService.Api.Response
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class ListAndPagesCountResult<T> : BaseResult, IListPageAndCountPublicAPI<T>
    {
        public ListAndPagesCountResult()
        {
        }

        /// <summary>
        /// Chains to the full constructor with a null list and both counts at 0.
        /// </summary>
        public ListAndPagesCountResult(ResultCodeEnum code, string message) : this(code, message, null, 0, 0)
        {
        }

        public ListAndPagesCountResult(ResultCodeEnum code, string message, List<T> list, int pagesCount, int totalListCount) : base(code, message)
        {
            List = list;
            PagesCount = pagesCount;
            TotalListCount = totalListCount;
        }

        /// <summary>
        /// Every read tolerates a null argument: the code falls back to TechnicalError, the message
        /// and list to null, and both counts to 0. A missing response therefore becomes a
        /// technical-error result instead of throwing. This constructor uses the parameterless base
        /// constructor, so ResultCode and Message are assigned here directly, with the source's
        /// UserMessage becoming Message.
        /// </summary>
        public ListAndPagesCountResult(ListAndPagesCountResponse<T> listAndPagesCount)
        {
            ResultCode = listAndPagesCount?.ResultCode ?? ResultCodeEnum.TechnicalError;
            Message = listAndPagesCount?.UserMessage;
            List = listAndPagesCount?.List;
            PagesCount = listAndPagesCount?.PagesCount ?? 0;
            TotalListCount = listAndPagesCount?.TotalListCount ?? 0;
        }

        [DataMember]
        [Description("List of elements to return.")]
        public List<T> List { get; set; }

        [DataMember]
        [Description("Total number of pages.")]
        public int PagesCount { get; set; }

        [DataMember]
        [Description("Total number of elements per page.")]
        public int TotalListCount { get; set; }
    }
}
