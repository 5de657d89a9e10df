/*
 * Caches the child views of one trip step row in a recycler list. The constructor looks up each
 * widget by resource id once, so the code that binds a row can read these public members instead
 * of searching the view tree each time.
 */
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ConstraintLayout.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.FloatingActionButton;

namespace com.quadevo.bratera.Adapters
{
    /// <summary>
    /// View holder for one trip step row. It only looks up the row's views and adds no behaviour.
    /// </summary>
    public class StepViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// Item holds the same object that the base class receives as its item view. The other four
        /// are typed only as View, so only the general View members can be used on them without a
        /// cast.
        /// </summary>
        public View Item, PlaceView, StepLineView, IndicatorView, DatetimeView;
        public TextView StepTitleLabel;
        public ImageView DeleteImageView, PlaceViewImage,
            DatetimeImageView, BottomImageView,
            FavoriteAdressImageView;

        public Button DeleteButton;

        /// <summary>
        /// These three are properties while the other views are plain fields, but all of them are
        /// assigned only in the constructor.
        /// </summary>
        public EditText TxtdatetimeView { get; set; }
        public TextView TxtPlaceView { get; set; }
        public LinearLayout PlaceViewLayout { get; set; }

        public ConstraintLayout ContraintSteps;
        public ViewGroup ViewGroup;

        /// <summary>
        /// FindViewById returns null when the inflated row has no view with that id. A layout
        /// missing one of these ids therefore leaves that member null instead of failing here.
        /// </summary>
        public StepViewHolder(View itemView, ViewGroup viewGroup)
            : base(itemView)
        {
            Item = itemView;
            // This keeps the parent group that was passed in, separate from the row's own item
            // view.
            ViewGroup = viewGroup;

            PlaceView = itemView.FindViewById<View>(Resource.Id.step_place);
            StepLineView = itemView.FindViewById<View>(Resource.Id.step_line);
            IndicatorView = itemView.FindViewById<View>(Resource.Id.indicator);
            DatetimeView = itemView.FindViewById<View>(Resource.Id.DatetimeView);
            StepTitleLabel = itemView.FindViewById<TextView>(Resource.Id.step_title_label);
            TxtPlaceView = itemView.FindViewById<TextView>(Resource.Id.txtPlaceView);
            TxtdatetimeView = itemView.FindViewById<EditText>(Resource.Id.txtdatetimeView);
            DeleteImageView = itemView.FindViewById<ImageView>(Resource.Id.delete_button_id);
            PlaceViewImage = itemView.FindViewById<ImageView>(Resource.Id.step_place_img);
            DatetimeImageView = itemView.FindViewById<ImageView>(Resource.Id.datetimeimg);
            BottomImageView = itemView.FindViewById<ImageView>(Resource.Id.bottomImageView);
            FavoriteAdressImageView = itemView.FindViewById<ImageView>(Resource.Id.img_favorite);
            // The delete image and the delete button are found under two different ids, so each
            // row holds a separate view for each.
            DeleteButton = itemView.FindViewById<Button>(Resource.Id.delete_txt_view_id);
            PlaceViewLayout = itemView.FindViewById<LinearLayout>(Resource.Id.step_place_layout);
            ContraintSteps = itemView.FindViewById<ConstraintLayout>(Resource.Id.constraintsteps);
        }
    }
}
