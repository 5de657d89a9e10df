/*
 * Extends a paged list response with one extra item of the same element type, carried alongside
 * the list. A response is built either from scratch, or by wrapping an existing paged response and
 * copying its code, message, list, counts and details. ResultFromException takes the wrapping
 * path, so an error response can still carry an optional item.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Bratera.Service;
using Bratera.Service.Client;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
	public class ExtendedListAndPagesCountResponse<T> : ListAndPagesCountResponse<T> where T : class
	{
		[DataMember]
		public T ResultItem { get; set; }

		public ExtendedListAndPagesCountResponse() { }

		/// <summary>
		/// The list and resultItem come first here, but the base constructor receives code and
		/// message before the list.
		/// </summary>
		public ExtendedListAndPagesCountResponse(List<T> list, T resultItem, ResultCodeEnum code, int pagesCount, int totalListCount, string message, string details = null)
				: base(code, message, list, pagesCount, totalListCount, details)
		{
			ResultItem = resultItem;
		}

		public ExtendedListAndPagesCountResponse(ListAndPagesCountResponse<T> response, T resultItem)
				:base(response.ResultCode, response.UserMessage, response.List, response.PagesCount, response.TotalListCount, response.Details)
		{
			ResultItem = resultItem;
		}


		/// <summary>
		/// The `new` keyword hides the base static method, so calls made through this type return
		/// the extended response.
		/// </summary>
		public new static ExtendedListAndPagesCountResponse<T> ResultFromException(Exception ex, ILocalizer localizer = null, T resultItem = null)
		{
			return new ExtendedListAndPagesCountResponse<T>(ListAndPagesCountResponse<T>.FromException(ex, localizer), resultItem);
		}
	}
}
