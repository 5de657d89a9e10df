/*
 * Holds a signup URL together with its signature. Unlike the neighbouring types, it carries no
 * data contract attributes.
 */
namespace Bratera.Service.Common
{
    public class CompanySignupLinkObject
    {
        public CompanySignupLinkObject()
        {}

        public CompanySignupLinkObject(string url, string signature)
        {
            Url = url;
            Signature = signature;
        }

        public string Url { get; set; }
        public string Signature { get; set; }
    }
}
