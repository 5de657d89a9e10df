/*
 * A named language code that can be bound and shown in a mobile list. The name is the primary
 * label and the code is the secondary label. No image is ever shown. Search matching is passed to
 * ContainsAll with Name and Code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Bratera.Foundations.DotNetExtensions;
using Bratera.Service.Common;

namespace NoteDeFraisPortable.Model
{
    [DataContract(Namespace = Constants.ModelNameSpace)]
    public class Language : ABindable, IWithName, IMobileListable
    {
        public Language(string name, string code)
        {
            Name = name;
            Code = code;
        }

        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }

        public string GetImageSource() => null;

        public string GetPrimaryDisplayLabel() => Name;

        public string GetSecondarDisplayLabel() => Code;

        public bool HasImage()
        {
            return false;
        }

        /// <summary>
        /// The query defaults to null, and ContainsAll is still called with it.
        /// </summary>
        public bool OnSearchQueryExecuted(string searchQuery = null)
        {
            return searchQuery.ContainsAll(Name, Code);
        }
    }
}
