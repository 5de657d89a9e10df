/*
 * Builds the row template for the transactions list. Each cell is a horizontal row with three
 * parts: a transaction icon, a vertical stack with the date, the value and a hidden IdStr label,
 * and a delete icon. Taps on the delete area call RemoveClicked, with the row's IdStr bound as the
 * command parameter. Images, layout options, colours and a style come from
 * Application.Current.Resources, and each cast needs the resource under that key to hold the
 * matching type.
 */
using XamlForms.Utils;
using Xamarin.Forms;
using XamlForms.Utils.CustomComponents;

namespace XamlForms
{
  public partial class TransactionsListPage : MyTabbedPage
  {
    private DataTemplate LoadDataTemplate()
    {
      // The factory runs each time the list creates a cell, so every row gets its own controls and
      // recognizers, and resources are read then rather than when LoadDataTemplate runs.
      var doResult = new DataTemplate(() =>
      {
        var viewCell = new ViewCell();
        var root = new StackLayout()
        {
          Orientation = StackOrientation.Horizontal
        };
        var attach = new StackLayout
        {
          Padding = new Thickness(5, 0, 0, 0),
          HorizontalOptions = LayoutOptions.Start
        };

        var img = new Image
        {
          HorizontalOptions = (LayoutOptions)Application.Current.Resources["MenuHorzOptions"],
          VerticalOptions = (LayoutOptions)Application.Current.Resources["ImgVertOptions"]
        };
        img.Source = (ImageSource)Application.Current.Resources["imageTransaction"];
        img.Effects.Add(new ThemableEffect());
        attach.Children.Add(img);
        root.Children.Add(attach);
        var vsl = new StackLayout
        {
          HorizontalOptions = LayoutOptions.StartAndExpand,
          VerticalOptions = LayoutOptions.Center,
          Orientation = StackOrientation.Vertical
        };
        var labelDate = new CustomLabel();
        // Bindings resolve against each row's BindingContext, so list items must expose
        // TransactionDateStr, ValueToShow and IdStr.
        labelDate.SetBinding(Label.TextProperty, new Binding("TransactionDateStr"));
        labelDate.LineBreakMode = LineBreakMode.TailTruncation;
        labelDate.FontSize = 18;
        labelDate.TextColor = (Color)Application.Current.Resources["TextColorBlack"];
        vsl.Children.Add(labelDate);

        var label = new CustomLabel();
        label.SetBinding(Label.TextProperty, new Binding("ValueToShow"));
        label.LineBreakMode = LineBreakMode.TailTruncation;
        label.FontSize = 14;
        label.TextColor = (Color)Application.Current.Resources["TextColorBlack"];
        vsl.Children.Add(label);

        // The invisible label keeps IdStr inside the cell without showing it.
        var labelValueToShow = new Label();
        labelValueToShow.SetBinding(Label.TextProperty, new Binding("IdStr"));
        labelValueToShow.IsVisible = false;
        vsl.Children.Add(labelValueToShow);
        root.Children.Add(vsl);
        var menu = new StackLayout
        {
          Padding = new Thickness(0, 0, 10, 0),
          HorizontalOptions = LayoutOptions.End
        };
        var imgmenu = new Image();
        var tapToCloseGesture = new TapGestureRecognizer();
        tapToCloseGesture.Tapped += RemoveClicked;
        // RemoveClicked gets the recognizer as sender, and its CommandParameter tells it which
        // transaction to remove.
        tapToCloseGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("IdStr"));
        menu.GestureRecognizers.Add(tapToCloseGesture);
        imgmenu.Source = (ImageSource)Application.Current.Resources["imageDelete"];
        imgmenu.HorizontalOptions = (LayoutOptions)Application.Current.Resources["MenuHorzOptions"];
        imgmenu.VerticalOptions = (LayoutOptions)Application.Current.Resources["ImgVertOptions"];
        // Properties set locally on the image take precedence over setters in this style.
        imgmenu.Style = (Style)Application.Current.Resources["imgStyleDeleteTransactionVisibility"];

        // A second recognizer with the same wiring goes on the image itself, so taps on the padded
        // container or on the icon both reach RemoveClicked.
        tapToCloseGesture = new TapGestureRecognizer();
        tapToCloseGesture.Tapped += RemoveClicked;
        tapToCloseGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("IdStr"));
        imgmenu.GestureRecognizers.Add(tapToCloseGesture);
        menu.Children.Add(imgmenu);
        root.Children.Add(menu);
        viewCell.View = root;
        return viewCell;
      });
      return doResult;
    }
  }
}
