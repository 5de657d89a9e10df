/*
 * Derives lighter and darker hex shades of the company theme's primary color, and sets an image to
 * the custom logo stream, falling back to a file path when no stream is returned.
 */
using System.Threading.Tasks;
using NoteDeFraisPortable.Model;
using Xamarin.Forms;

namespace XamlForms.Utils.Helpers
{
  public static class CompanyThemeHelpers
  {
    public static string GetPrimaryColorLightHex()
    {
      return ChangeColorBrightness(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor, 0.2f);
    }
    public static string GetPrimaryColorDarkHex()
    {
      return ChangeColorBrightness(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor, -0.2f);
    }
    public static async Task SetLogoFromThemeOrPartner(Image image, string defaultValue)
    {
      if (image == null)
        return;
      var customLogo = await ViewModel.Current.GetCustomLogoStream();
      if (customLogo != null)
        image.Source = ImageSource.FromStream(() => customLogo);
      else
        image.Source = ImageSource.FromFile(defaultValue);
    }
    /// <summary>
    /// Shifts the color's luminosity by the given amount, plus or minus 0.2 from the callers; if
    /// parsing or conversion throws, the error is reported and the original hex string is returned
    /// unchanged.
    /// </summary>
    private static string ChangeColorBrightness(string primaryColorHex, float luminosity)
    {
      try
      {
        var color = Color.FromHex(primaryColorHex);
        var updatedColor = color.WithLuminosity(color.Luminosity + luminosity);
        return updatedColor.ToHex();
      }
      catch (System.Exception e)
      {
        ViewModel.Current.Device.AppCenterReportException(e);
        return primaryColorHex;
      }
    }
    /// <summary>
    /// Static field initializer, so the primary color is read once when the class is first
    /// initialized and later theme changes are not reflected here.
    /// </summary>
    public static string TitleIOS = ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor;
  }
}
