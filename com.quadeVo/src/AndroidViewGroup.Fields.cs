using Android.Views;

namespace com.quadeVo
{
    /// <summary>
    /// The native view group.
    /// </summary>
    partial class AndroidViewGroup
    {
        ViewGroup nativeViewGroup;
    }
}
