// Stand-in for Mono.Android (not on this host): Android.Text.Method, how typed keys reach a text view.
namespace Android.Text.Method
{
    public partial interface IKeyListener
    {
    }
}
