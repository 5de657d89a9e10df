/*
 * Shows a title, a details TextView and an expand/collapse button that hides any details beyond a
 * set number of lines. Setting the details text flags a relayout. The next measure pass then
 * decides whether the button is needed and records the collapsed and full heights. Toggle animates
 * between those heights with ExpandCollapseAnimation and blocks child touches until the animation
 * ends. For list rows, SetText reads and Toggle writes the collapsed state per position in a
 * shared SparseBooleanArray.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Java.Lang;

namespace com.quadevo.bratera.CustomWidget
{
    public class ExpandableTextView : LinearLayout, View.IOnClickListener, Animation.IAnimationListener
    {
        /// <summary>
        /// These are the fallbacks when the matching styled attributes are absent: 8 lines, 300 ms
        /// and a starting alpha of 0.7.
        /// </summary>
        private static int maxCollapsedLines = 8;
        private static int defaultAnimDuration = 300;
        private static float defaultAnimAlphaStart = 0.7f;

        protected TextView titleText;
        protected TextView detailsText;
        /// <summary>
        /// Set whenever the details text changes; OnMeasure consumes it to redo the line count and
        /// height bookkeeping once.
        /// </summary>
        private bool mRelayout;
        private int collapsedHeight;
        /// <summary>
        /// Holds the full height of all details lines plus vertical compound padding, and is used
        /// to compute the expand target.
        /// </summary>
        private int textHeightWithMaxLines;
        private int mMaxCollapsedLines;
        /// <summary>
        /// Holds the distance from the details text's bottom to this layout's bottom, read after
        /// layout. It is subtracted from the animated height to cap the text.
        /// </summary>
        private int mMarginBetweenTxtAndBottom;
        private Drawable mExpandDrawable;
        private Drawable mCollapseDrawable;
        private int mAnimationDuration;
        private float mAnimAlphaStart;

        public ImageButton ExpandCollapseButton { get; set; }

        public string DetailsText
        {
            get => detailsText == null ? "" : detailsText.Text;
            // FindViews must have run first, because detailsText is dereferenced here. Empty or
            // null text hides the whole widget, which also makes OnMeasure skip its recomputation.
            set
            {
                mRelayout = true;
                detailsText.Text = value;
                Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public string TitleText
        {
            get => titleText.Text;
            set => titleText.Text = value;
        }

        public bool isCollapsed { get; private set; } = true;

        private bool mAnimating;
        /// <summary>
        /// Holds the shared per-position collapsed flags from SetText. It stays null until SetText
        /// is called, and until then Toggle keeps its state only locally.
        /// </summary>
        private SparseBooleanArray mCollapsedStatus;
        private int mPosition;

        public ExpandableTextView(Context context) : base(context)
        {
        }

        public ExpandableTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Init(attrs);
        }

        public ExpandableTextView(Context context, IAttributeSet attrs, int defStyle) :
            base(context, attrs, defStyle)
        {
            Init(attrs);
        }

        public System.Action OnClickAction { get; internal set; }

        /// <summary>
        /// Registered on the details text, the button and the layout itself; when OnClickAction is
        /// set, it replaces toggling entirely.
        /// </summary>
        public void OnClick(View v)
        {
            if (OnClickAction != null)
                OnClickAction();
            else
                Toggle();
        }

        /// <summary>
        /// toggle the expand and collapse
        /// </summary>
        public void Toggle()
        {
            // The button is only visible when the text exceeds the collapsed line limit, so short
            // text never toggles.
            if (ExpandCollapseButton.Visibility != ViewStates.Visible) return;

            isCollapsed = !isCollapsed;
            ExpandCollapseButton.SetImageDrawable(isCollapsed ? mExpandDrawable : mCollapseDrawable);
            if (mCollapsedStatus != null)
            {
                mCollapsedStatus.Put(mPosition, isCollapsed);
            }

            mAnimating = true;
            Animation animation;
            if (isCollapsed)
            {
                animation = new ExpandCollapseAnimation(
                    this,
                    Height,
                    collapsedHeight,
                    mAnimationDuration,
                    detailsText,
                    mAnimAlphaStart,
                    mMarginBetweenTxtAndBottom
                );
            }
            else
            {
                // The expand target grows by the hidden text height: with layout 400, details view
                // 240 and full text 480, the target is 640.
                animation = new ExpandCollapseAnimation(
                    this,
                    Height,
                    Height + textHeightWithMaxLines - detailsText.Height,
                    mAnimationDuration,
                    detailsText,
                    mAnimAlphaStart,
                    mMarginBetweenTxtAndBottom
                );
            }

            // FillAfter keeps the final frame, and ClearAnimation drops any running animation
            // first so only the new one drives the height.
            animation.FillAfter = true;
            animation.SetAnimationListener(this);
            ClearAnimation();
            StartAnimation(animation);
        }

        /// <summary>
        /// While mAnimating is set, this layout takes every touch, so children cannot react
        /// mid-animation. The flag is cleared in OnAnimationEnd.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // While Animating, do intercept all touch events
            return mAnimating;
        }

        /// <summary>
        /// The inflated children must include the ids details, titleTextView and expand_collapse,
        /// because FindViews dereferences each one.
        /// </summary>
        protected override void OnFinishInflate()
        {
            FindViews();
        }

        private void Init(IAttributeSet attrs)
        {
            // Attributes override the static defaults. The drawables fall back to ic_expand and
            // ic_collapse, and the TypedArray is recycled only after every read.
            TypedArray a = Context.ObtainStyledAttributes(
                attrs,
                Resource.Styleable.ExpandableTextView
            );

            mMaxCollapsedLines = a.GetInt(
                Resource.Styleable.ExpandableTextView_maxCollapsedLines,
                maxCollapsedLines
            );

            mAnimationDuration = a.GetInt(
                Resource.Styleable.ExpandableTextView_animDuration,
                defaultAnimDuration
            );

            mAnimAlphaStart = a.GetFloat(
                Resource.Styleable.ExpandableTextView_animAlphaStart,
                defaultAnimAlphaStart
            );

            mExpandDrawable = a.GetDrawable(Resource.Styleable.ExpandableTextView_expandDrawable);
            mCollapseDrawable = a.GetDrawable(Resource.Styleable.ExpandableTextView_collapseDrawable);

            if (mExpandDrawable == null)
            {
                mExpandDrawable = Resources.GetDrawable(Resource.Drawable.ic_expand);
            }

            if (mCollapseDrawable == null)
            {
                mCollapseDrawable = Resources.GetDrawable(Resource.Drawable.ic_collapse);
            }

            a.Recycle();
        }

        private void FindViews()
        {
            detailsText = (TextView) FindViewById(Resource.Id.details);
            detailsText.SetOnClickListener(this);

            titleText = FindViewById<TextView>(Resource.Id.titleTextView);

            ExpandCollapseButton = (ImageButton) FindViewById(Resource.Id.expand_collapse);
            ExpandCollapseButton.SetImageDrawable(isCollapsed ? mExpandDrawable : mCollapseDrawable);
            ExpandCollapseButton.SetOnClickListener(this);

            SetOnClickListener(this);
        }

        /// <summary>
        /// set Alpha animation
        /// </summary>
        public static void ApplyAlphaAnimation(View view, float alpha)
        {
            // Using the same start and end alpha with zero duration and FillAfter pins the view's
            // drawn opacity at that alpha until its animation is cleared. The Alpha property
            // itself is left untouched.
            AlphaAnimation animation = new AlphaAnimation(alpha, alpha);
            animation.Duration = 0;
            animation.FillAfter = true;
            view.StartAnimation(animation);
        }

        /// <summary>
        /// set if the view was expend or not in scrollview
        /// </summary>
        public void SetText(string text, SparseBooleanArray collapsedStatus, int position)
        {
            // Suited to recycled list rows. A position with no recorded state defaults to
            // collapsed, and the height is reset to WrapContent to undo any fixed height an
            // earlier animation left in the layout parameters.
            mCollapsedStatus = collapsedStatus;
            mPosition = position;
            bool isCollapsed = collapsedStatus.Get(position, true);
            ClearAnimation();
            this.isCollapsed = isCollapsed;
            ExpandCollapseButton.SetImageDrawable(this.isCollapsed ? mExpandDrawable : mCollapseDrawable);
            DetailsText = text;
            LayoutParameters.Height = LayoutParams.WrapContent;
            RequestLayout();
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // If no change, measure and return
            if (!mRelayout || Visibility == ViewStates.Gone)
            {
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
                return;
            }

            // Measures once with up to 100 lines and the button hidden. If the text fits within
            // the collapsed limit, the button stays hidden and nothing more is recorded.
            mRelayout = false;
            ExpandCollapseButton.Visibility = ViewStates.Gone;
            // Recompute max lines
            detailsText.SetMaxLines(100);
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (detailsText.LineCount <= mMaxCollapsedLines)
            {
                return;
            }

            // The full height is recorded before the lines are clamped for the collapsed state,
            // and then the layout is measured again with the button shown.
            textHeightWithMaxLines = GetRealTextViewHeight(detailsText);
            if (isCollapsed)
            {
                detailsText.SetMaxLines(mMaxCollapsedLines);
            }

            ExpandCollapseButton.Visibility = ViewStates.Visible;

            // Re-measure with new setup
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (isCollapsed)
            {
                // The margin is posted so it is read from real heights after layout, and
                // collapsedHeight is the measured height from this second pass. A relayout while
                // expanded leaves both values unchanged.
                detailsText.Post(
                    () => {
                        mMarginBetweenTxtAndBottom = Height - detailsText.Height;
                    }
                );
                // Gets the margin between the TextView's bottom and the ViewGroup's bottom
                collapsedHeight = MeasuredHeight;
            }
        }

        /// <summary>
        /// get the real text height in the text view
        /// </summary>
        /// <param name="textView"></param>
        /// <returns> the real text height</returns>
        private static int GetRealTextViewHeight(TextView textView)
        {
            // GetLineTop at LineCount is the top of the line past the last one, which equals the
            // summed height of all lines. The view must already have a Layout.
            int textHeight = textView.Layout.GetLineTop(textView.LineCount);
            int padding = textView.CompoundPaddingTop + textView.CompoundPaddingBottom;
            return textHeight + padding;
        }

        public void OnAnimationEnd(Animation animation)
        {
            // The size survives clearing because the height was written into the layout
            // parameters, and child touches are allowed again.
            ClearAnimation();
            mAnimating = false;
        }

        public void OnAnimationRepeat(Animation animation)
        {
        }

        public void OnAnimationStart(Animation animation)
        {
            // The details text is dimmed to the start alpha as the animation begins, and each
            // frame then raises it toward 1.
            ApplyAlphaAnimation(detailsText, mAnimAlphaStart);
        }
    }
}
