/*
 * Renders the CompanyAutoCompletePicker as a single-line autocomplete text box that suggests the
 * picker's non-null items and keeps that suggestion list in step with the element. The control is
 * built once, on the first attachment of an element, and the handlers wired here share the
 * situations list and the text box. Text edits and suggestion clicks write the trimmed text into
 * the picker's Title, and edits are also forwarded to OnTextChangedAction. The element's
 * NotifyDataChanged and SetHint events refill the suggestions and reset the hint.
 */
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using com.quadevo.bratera;
using com.quadevo.bratera.MyRender;
using Bratera.Foundations.DotNetExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Application = Android.App.Application;
using AView = Android.Views.View;
using Color = Android.Graphics.Color;
using Class = Java.Lang.Class;
using NoteDeFraisPortable.Model;
using AListView = Android.Widget.ListView;
using AndroidX.AppCompat.Widget;
using Xamarin.Forms;
using XamlForms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Android.Text;

[assembly: ExportRenderer(typeof(CompanyAutoCompletePicker), typeof(CompanyAutoCompletePickerRenderer))]

namespace com.quadevo.bratera.MyRender
{
	public class CompanyAutoCompletePickerRenderer : ViewRenderer<CompanyAutoCompletePicker, AutoCompleteTextView>
	{
		private CompanyAutoCompletePicker picker;
		public CompanyAutoCompletePickerRenderer(Context context) : base(context)
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<CompanyAutoCompletePicker> e)
		{
			base.OnElementChanged(e);

			// Early return if bad Elements
			if (e.OldElement != null || Element == null)
			{
				return;
			}

			picker = e.NewElement;
			Android.App.Activity currentActivity = BrateraApplication.GetCurrentActivity();

			var situations = e.NewElement.Items?.Where(name => name != null).ToList();
			ArrayAdapter<string> adapter = new ArrayAdapter<string>(currentActivity, global::Android.Resource.Layout.SimpleSpinnerDropDownItem, situations);

			var autoCompleteTextView = new AutoCompleteTextView(currentActivity);
			autoCompleteTextView.Threshold = 1;
			autoCompleteTextView.Adapter = adapter;
			autoCompleteTextView.Hint = ViewModel.Current.Localization.GetLocalizedString("signup.form.typehere");
			autoCompleteTextView.SetSingleLine(true);

			autoCompleteTextView.ImeOptions = ImeAction.Done;

			autoCompleteTextView.SetTextColor(Color.Black);
			autoCompleteTextView.SetHintTextColor(Color.LightGray);

			// The background tint is made transparent, which hides the tinted underline of the
			// default background.
			autoCompleteTextView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Color.Transparent);

			autoCompleteTextView.Typeface = Typeface.CreateFromAsset(Context.Assets, "Font_SofiaPro_Regular.ttf");

			if (picker.SelectedIndex >= 0)
			{
				autoCompleteTextView.Text = situations[picker.SelectedIndex];
			}

			autoCompleteTextView.ItemClick += (sender, events) =>
			{
				picker.Title = string.Empty;

				if (autoCompleteTextView.Text != null)
				{ 
					picker.Title = autoCompleteTextView.Text.Trim();
				}

				// IndexOf needs an exact match on the trimmed text. With no match, SelectedIndex
				// becomes -1.
				picker.SelectedIndex = situations.IndexOf(picker.Title);
			};

			autoCompleteTextView.TextChanged += (sender, events) =>
			{
				// TextChanged fires on each edit, so Title mirrors whatever is typed, whether or
				// not it matches an item.
				picker.Title = autoCompleteTextView.Text.Trim();

				picker.OnTextChangedAction?.Invoke(sender, events);
			};

			picker.NotifyDataChanged += (sender, ev) =>
			{
				// An update with no items is ignored, so the previous suggestions stay.
				if (!((System.Collections.Generic.ICollection<string>)picker.Items).IsNullOrEmpty())
				{
					// On modifie notre Pickers
					situations.Clear();
					situations.AddRange(picker.Items.ToList());
					// A new adapter is built over the refreshed list and swapped in.
					var updatedAdapter = new ArrayAdapter<string>(BrateraApplication.GetCurrentActivity(), Android.Resource.Layout.SimpleSpinnerDropDownItem, situations);
					updatedAdapter.NotifyDataSetChanged();
					autoCompleteTextView.Adapter = updatedAdapter;

					autoCompleteTextView.Focusable = true;
					autoCompleteTextView.FocusableInTouchMode = true;
					autoCompleteTextView.InputType = InputTypes.TextFlagNoSuggestions;
					autoCompleteTextView.ImeOptions = ImeAction.Done;
				}
			};

			picker.SetHint += () =>
			{
				autoCompleteTextView.Hint = ViewModel.Current.Localization.GetLocalizedString("signup.form.typehere");
			};

			// The soft-input mode is set for the whole application, so the resize behaviour
			// applies beyond this control once it has been rendered.
			Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);

			SetNativeControl(autoCompleteTextView);
		}
	}
}
