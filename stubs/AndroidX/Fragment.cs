// Stand-in for AndroidX Fragment (Xamarin.AndroidX.Fragment, not served off an Android SDK): fragments
// and their manager. Committing a transaction shows the fragment at once: OnCreate, OnCreateView
// (its view goes into the container view), OnViewCreated, then OnStart and OnResume; after that it
// stops, starts and resumes with its activity.
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager supportFragmentManager;

        public virtual FragmentManager SupportFragmentManager
        {
            get { return supportFragmentManager ?? (supportFragmentManager = new FragmentManager(this)); }
        }

        readonly List<AndroidX.ViewPager.Widget.ViewPager> pagersToPopulate = new List<AndroidX.ViewPager.Widget.ViewPager>();
        bool hasStarted;

        internal void PopulateWhenStarted(AndroidX.ViewPager.Widget.ViewPager pager)
        {
            if (hasStarted)
                pager.Populate();
            else if (!pagersToPopulate.Contains(pager))
                pagersToPopulate.Add(pager);
        }

        // As Android's: the fragments shown stop with their activity, start again with it and resume after it.
        protected override void OnStart()
        {
            base.OnStart();
            hasStarted = true;
            foreach (var pager in pagersToPopulate.ToArray())
                pager.Populate();
            pagersToPopulate.Clear();
            foreach (var fragment in SupportFragmentManager.Fragments)
                fragment.ActivityStarted();
        }

        protected override void OnPostResume()
        {
            base.OnPostResume();
            foreach (var fragment in SupportFragmentManager.Fragments)
                fragment.ActivityResumed();
        }

        protected override void OnStop()
        {
            base.OnStop();
            foreach (var fragment in SupportFragmentManager.Fragments)
                fragment.ActivityStopped();
        }
    }

    public partial class Fragment : Java.Lang.Object
    {
        public Fragment()
        {
        }

        public FragmentActivity Activity { get; internal set; }

        public Context Context
        {
            get { return Activity; }
        }

        public View View { get; private set; }

        /// <summary>
        /// Setting this brings no options menu in this stub, because OnCreateOptionsMenu and
        /// OnOptionsItemSelected are never called, whereas AndroidX calls them.
        /// </summary>
        public bool HasOptionsMenu { get; set; }

        public bool IsVisible { get; private set; }

        public void StartActivity(Intent intent)
        {
            Activity.StartActivity(intent);
        }

        /// <summary>
        /// The result goes to the activity only, whereas AndroidX routes it back to this fragment's
        /// OnActivityResult, which this stub never calls.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Activity.StartActivityForResult(intent, requestCode);
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return null;
        }

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item)
        {
            return false;
        }

        internal void Show(FragmentActivity activity, ViewGroup container)
        {
            Activity = activity;
            OnCreate(null);
            View = OnCreateView(activity.LayoutInflater, container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
            }
            OnStart();
            OnResume();
            started = resumed = true;
            IsVisible = true;
        }

        bool started, resumed;

        internal void ActivityStarted()
        {
            if (!started)
            {
                started = true;
                OnStart();
            }
        }

        internal void ActivityResumed()
        {
            if (!resumed)
            {
                resumed = true;
                OnResume();
            }
        }

        internal void ActivityStopped()
        {
            if (started)
            {
                started = resumed = false;
                OnStop();
            }
        }

        internal void Remove()
        {
            IsVisible = false;
            started = resumed = false;
            OnStop();
            if (View != null)
            {
                (View.Parent as ViewGroup)?.RemoveView(View);
                OnDestroyView();
                View = null;
            }
            OnDestroy();
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Fragment> fragments = new List<Fragment>();

        internal FragmentManager(FragmentActivity activity)
        {
            this.activity = activity;
        }

        public IList<Fragment> Fragments
        {
            get { return fragments.ToArray(); }
        }

        public FragmentTransaction BeginTransaction()
        {
            return new FragmentTransaction(this);
        }

        public void PutFragment(Bundle bundle, string key, Fragment fragment)
        {
            bundle.PutInt(key, fragments.IndexOf(fragment));
        }

        public Fragment GetFragment(Bundle bundle, string key)
        {
            var index = bundle.GetInt(key, -1);
            return index >= 0 && index < fragments.Count ? fragments[index] : null;
        }

        internal void Add(ViewGroup container, Fragment fragment)
        {
            if (fragments.Contains(fragment))
                return;
            fragments.Add(fragment);
            fragment.Show(activity, container);
        }

        internal void Replace(int containerViewId, Fragment fragment)
        {
            var container = activity.FindViewById<ViewGroup>(containerViewId);
            foreach (var shown in fragments.ToArray())
            {
                // This stub also drops every fragment that has no view, wherever it was added,
                // whereas AndroidX replaces only the fragments in that container.
                if (shown.View == null || shown.View.Parent == container)
                {
                    shown.Remove();
                    fragments.Remove(shown);
                }
            }
            fragments.Add(fragment);
            fragment.Show(activity, container);
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<System.Action> operations = new List<System.Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            this.manager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            operations.Add(() => manager.Replace(containerViewId, fragment));
            return this;
        }

        public int CommitAllowingStateLoss()
        {
            return Commit();
        }

        /// <summary>
        /// This stub runs the operations at once, runs them again on a second call and always
        /// returns 0. AndroidX commits asynchronously, throws on a second commit and returns a
        /// negative number when nothing was added to the back stack.
        /// </summary>
        public int Commit()
        {
            foreach (var operation in operations)
                operation();
            return 0;
        }
    }

    public partial class DialogFragment : Fragment
    {
    }

    public abstract partial class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        readonly FragmentManager fragmentManager;

        protected FragmentPagerAdapter(FragmentManager fm)
        {
            fragmentManager = fm;
        }

        public abstract Fragment GetItem(int position);

        // Each page's fragment goes into the pager through the manager, as Android's adapter adds it.
        internal override void Populate(AndroidX.ViewPager.Widget.ViewPager pager)
        {
            // This stub adds every page's fragment at once, whereas AndroidX's adapter adds only
            // the pages near the current one.
            for (int i = 0; i < Count; i++)
                fragmentManager.Add(pager, GetItem(i));
        }

        internal override View PageView(int position)
        {
            return GetItem(position).View;
        }
    }
}
