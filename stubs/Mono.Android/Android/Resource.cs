// Stand-in for Mono.Android (not on this host): Android.Resource, the ids of the platform's own
// resources (android.R) that the app names, with the framework's values.
namespace Android
{
    public partial class Resource
    {
        public partial class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }

        public partial class Attribute
        {
            public const int StateChecked = 16842912;
            public const int StatePressed = 16842919;
        }

        public partial class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItemMultipleChoice = 17367059;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
