/*
 * Lists the filters a company can use, grouped per list view. Each FilterConfigurations names a
 * table or alias, the table's type, and the filterable property's attribute. GetAllFiltersResponse
 * returns that grouping with the base code and message.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using NoteDeFraisPortable;
using NoteDeFraisPortable.Model;
using Bratera.Service;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.WebService
{
    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class FilterConfigurations
    {
        public FilterConfigurations(
            string tableNameOrAlias = null,
            Type tableType = null,
            FilterablePropertyAttribute filterableProperty = null
        )
        {
            TableNameOrAlias = tableNameOrAlias;
            TableType = tableType;
            FilterableProperty = filterableProperty;
        }

        [DataMember]
        public string TableNameOrAlias { get; set; }
        /// <summary>
        /// Has no DataMember, so data-contract serialization leaves it out. Its value is lost when
        /// a reply crosses the wire, and only in-process code sees it.
        /// </summary>
        public Type TableType { get; set; }
        [DataMember]
        public FilterablePropertyAttribute FilterableProperty { get; set; }
    }


    [DataContract(Namespace = "http://schemas.datacontract.org/2014/01/GarvoDexData")]
    public class GetAllFiltersResponse : BaseResponse
    {
        public GetAllFiltersResponse(
            ResultCodeEnum code, string message,
            Dictionary<FiltersListView, List<FilterConfigurations>> companyFilters = null
        ) :
            base(code, message)
        {
            // A null map stays null; it is not replaced with an empty one.
            CompanyFilters = companyFilters;
        }

        [DataMember]
        public Dictionary<FiltersListView, List<FilterConfigurations>> CompanyFilters { get; set; }
    }
}
