/*
 * Holds a tooltip's state: a fixed icon and hex colour strings chosen by one of three factory
 * methods, plus a visibility flag and text toggled by the Show and Hide commands. Because the
 * constructor is private, instances come only from those factories.
 */
using System.Windows.Input;
using NoteDeFraisPortable.Device;
using NoteDeFraisPortable.Model;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace XamlForms.ViewModels
{
    public class TooltipViewModel : BindableModel
    {
        private bool _isVisible;
        private string _text;

        public bool IsVisible
        {
            get => _isVisible;
            private set
            {
                _isVisible = value;
                RaisePropertyChanged(nameof(IsVisible));
            }
        }
        public string Text
        {
            get => _text;
            private set
            {
                _text = value;
                RaisePropertyChanged(nameof(Text));
            }
        }
        public string IconSource { get; }
        public string BorderColor { get; }
        public string BackgroundColor { get; }
        public string TextColor { get; }

        public ICommand Hide { get; }
        public ICommand Show { get; }

        /// <summary>
        /// iconName is a file name without extension; GetIconSource adds the platform folder and
        /// .png.
        /// </summary>
        private TooltipViewModel(string iconName, string borderColor, string backgroundColor, string textColor)
        {
            IconSource = GetIconSource(iconName);
            BorderColor = borderColor;
            BackgroundColor = backgroundColor;
            TextColor = textColor;

            Hide = new Command(OnHide);
            Show = new Command<string>(OnShow);
        }

        /// <summary>
        /// Clears the text along with the visibility, so the next Show must pass new text.
        /// </summary>
        private void OnHide()
        {
            IsVisible = false;
            Text = null;
        }

        private void OnShow(string text)
        {
            IsVisible = true;
            Text = text;
        }

        /// <summary>
        /// Android looks under Pictures and iOS under Misc; for example, ic_tooltip_error becomes
        /// Misc/ic_tooltip_error.png on iOS. Any other platform gets an empty string.
        /// </summary>
        private string GetIconSource(string iconName)
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                return $"Pictures/{iconName}.png";
            }
            if (DeviceInfo.Platform == DevicePlatform.iOS)
            {
                return $"Misc/{iconName}.png";
            }
            return string.Empty;
        }

        /// <summary>
        /// Each factory pairs its icon with border, background and text colours given as #RRGGBB
        /// strings.
        /// </summary>
        public static TooltipViewModel CreatePrimaryInfo()
        {
            return new TooltipViewModel("ic_tooltip_primary", "#D6E0FF", "#F5F7FF", "#3366FF");
        }

        public static TooltipViewModel CreateWarningInfo()
        {
            return new TooltipViewModel("ic_tooltip_warning", "#FDF4D3", "#FEF9E9", "#876D14");
        }

        public static TooltipViewModel CreateErrorInfo()
        {
            return new TooltipViewModel("ic_tooltip_error", "#F6D9D9", "#FBECEC", "#7E2626");
        }
    }
}
