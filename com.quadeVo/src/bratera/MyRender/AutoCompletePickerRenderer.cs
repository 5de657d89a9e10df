/*
 * Replaces the Android view of every Xamarin.Forms Picker with a single-line autocomplete text box
 * that suggests the picker's non-null items. The native control is built once, when an element is
 * first attached, and the renderer keeps a reference to that picker. Typing and choosing a
 * suggestion both write the trimmed text into the picker's Title, so Title carries the entered
 * text. Choosing a suggestion also sets SelectedIndex.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Widget;
using com.quadevo.bratera;
using com.quadevo.bratera.MyRender;
using Android.Content.Res;
using Android.Graphics;
using Android.Views.InputMethods;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Graphics.Drawables;
using NoteDeFraisPortable.Model;

[assembly: ExportRenderer(typeof(Picker), typeof(AutoCompletePickerRenderer))]
namespace com.quadevo.bratera.MyRender
{
	public class AutoCompletePickerRenderer : ViewRenderer<Xamarin.Forms.Picker, AutoCompleteTextView>
	{
		Xamarin.Forms.Picker picker;
		public AutoCompletePickerRenderer(Android.Content.Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
		{
			base.OnElementChanged(e);

			// Early return if bad Elements
			if (e.OldElement != null || Element == null)
			{
				return;
			}
			picker = e.NewElement;
			Android.App.Activity currentActivity = BrateraApplication.GetCurrentActivity();

			var companyNames = e.NewElement.Items?.Where(name => name != null).ToList();
			var adapter = new ArrayAdapter<string>(currentActivity, global::Android.Resource.Layout.SimpleSpinnerDropDownItem, companyNames);

			var autoCompleteTextView = new AutoCompleteTextView(currentActivity);
			// A threshold of one shows suggestions from the first typed character.
			autoCompleteTextView.Threshold = 1;
			autoCompleteTextView.Adapter = adapter;
			autoCompleteTextView.Hint = ViewModel.Current.Localization.GetLocalizedString("addContact.form.company");
			autoCompleteTextView.SetSingleLine();

			autoCompleteTextView.Focusable = true;
			autoCompleteTextView.FocusableInTouchMode = true;
			autoCompleteTextView.InputType = Android.Text.InputTypes.TextFlagNoSuggestions;
			autoCompleteTextView.ImeOptions = ImeAction.Done;

			autoCompleteTextView.Background = new ColorDrawable(Android.Graphics.Color.Transparent);

			autoCompleteTextView.Typeface = Typeface.CreateFromAsset(Context.Assets, "Font_SofiaPro_Regular.ttf");

			// A preset selection is shown as text, and SelectedIndex is looked up in the
			// null-filtered list.
			if (picker.SelectedIndex >= 0)
			{
				autoCompleteTextView.Text = companyNames[picker.SelectedIndex];
			}

			autoCompleteTextView.ItemClick += (sender, events) =>
			{
				picker.Title = string.Empty;

				if (autoCompleteTextView.Text != null)
				{
					picker.Title = autoCompleteTextView.Text.Trim();
				}

				// IndexOf returns -1 when the trimmed text matches no item exactly, and that
				// clears the selection.
				picker.SelectedIndex = companyNames.IndexOf(picker.Title);
			};

			autoCompleteTextView.AfterTextChanged += (sender, events) =>
			{
				// This runs after every edit, so Title follows free typing even when no suggestion
				// is chosen.
				picker.Title = autoCompleteTextView.Text.Trim();
			};

			SetNativeControl(autoCompleteTextView);
		}
	}
}
