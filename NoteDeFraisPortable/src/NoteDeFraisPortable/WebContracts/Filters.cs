/*
 * Serializable paging parameters, with a generic subclass that adds a sort key and direction. Page
 * and PageSize are set together, and IsPaged requires both.
 */
using System;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebContracts
{
	[Serializable]
	public class Paging
	{
		public Paging()
		{
		}

		public Paging(int? page, int? pageSize)
		{
            this.Page = page;
			this.PageSize = pageSize;
		}

		public int? AdditionalLinesToGet
		{
			get
			{
				return this._additionalLinesToGet;
			}
			set
			{
				// A value greater than Page times PageSize, with null counted as 0, is stored as
				// 0. For example, with page 2 and size 20, 30 is kept but 50 becomes 0. A null
				// value is kept as null.
				this._additionalLinesToGet = value > (this.Page ?? 0) * (this.PageSize ?? 0) ? 0 : value;
			}
		}
		public int? Page { get; protected set; }

		public int? PageSize { get; protected set; }

        public bool IsPaged
        {
            get
            {
                return this.Page != null && this.PageSize != null;
            }
        }
		private int? _additionalLinesToGet;
	}

	[Serializable]
	public class SortingAndPaging<E> : Paging where E : struct
	{
		public SortingAndPaging(E sortBy, int? page, int? pageSize, bool isDesc) : base(page, pageSize)
		{
			this.SortBy = sortBy;
			this.IsDesc = isDesc;
		}

		public E SortBy { get; private set; }

		public bool IsDesc { get; private set; }

		[Obsolete("This is a hack to stop getting projects without paging from old mobile.")]
		public void OverridePagingForMobile()
        {
            this.Page = 0;
			this.PageSize = 20;
        }
	}
}
