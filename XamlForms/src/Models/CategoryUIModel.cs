/*
 * Extends Category with a checked state that raises a change notification, for use in selectable
 * lists, and with an icon path chosen by the device platform.
 */
using NoteDeFraisPortable.Model;
using Bratera.Service.Common;

namespace XamlForms.Models
{
    public class CategoryUIModel : Category, ISelectable
    {
        bool isChecked;
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                NotifyPropertyChanged();
            }
        }

        public CategoryUIModel() { }
        public CategoryUIModel(Category category)
        {
            // The reflection helper fills this instance's members from the given category.
            Bratera.Service.Common.ReflectionHelpers.MemberwiseUpdateUsing(this, category);
        }

        public string IconPath
        {
            get
            {
                if (ViewModel.Current.Device.Platform == Bratera.Device.DevicePlatform.iOS)
                {
                    return CategoriesHelper.GetIOSCategoryIconName(IconName);
                }
                // On platforms other than iOS, an IconName of "food" gives "Picture/ic_food.png".
                return "Picture/ic_" + IconName + ".png";
            }
        }
    }
}
