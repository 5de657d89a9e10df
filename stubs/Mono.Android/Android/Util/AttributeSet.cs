// Stand-in for Mono.Android (not on this host): Android.Util.IAttributeSet, the XML attributes a view
// is inflated with.
namespace Android.Util
{
    public partial interface IAttributeSet
    {
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);

        string GetAttributeValue(string namespaceURI, string name);
    }
}
