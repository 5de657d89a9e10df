/*
 * Renders each CardViewCell as the standard view-cell Android view. It paints the view with the
 * cell's BackgroundColor and tints it with SelectedBackgroundColor while the view is pressed.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using com.quadevo.bratera.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using XamlForms.Views;

[assembly: ExportRenderer(typeof(CardViewCell), typeof(CardViewCellRenderer)) ]
namespace com.quadevo.bratera.Renderers
{
    public class CardViewCellRenderer : ViewCellRenderer
    {
        protected override global::Android.Views.View GetCellCore(Cell item, global::Android.Views.View convertView, ViewGroup parent, Context context)
        {
            CardViewCell cell = (CardViewCell)item;
            var view = base.GetCellCore(item, convertView, parent, context);
            var color = cell.BackgroundColor.ToAndroid();
            view.SetBackgroundColor(color);
            view.BackgroundTintList = ToColorStateList(color, cell.SelectedBackgroundColor.ToAndroid());
            return view;
        }

        #region Private Methods

        ColorStateList ToColorStateList(Android.Graphics.Color normal, Android.Graphics.Color highlight)
        {
            // The negative attribute id in the first state set means not pressed, and state sets
            // are matched in order: unpressed uses normal and pressed uses highlight. Both arrays
            // must keep the same length and order.
            return new ColorStateList(new int[][] {
                new int[] { -Android.Resource.Attribute.StatePressed},
                new int[] { Android.Resource.Attribute.StatePressed }
            },
            new int[]{
                normal.ToArgb(),
                highlight.ToArgb()
            });
        }


        #endregion
    }
}
