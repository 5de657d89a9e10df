using System;
using System.Runtime.CompilerServices;
using CarouselView.FormsPlugin.Abstractions;
using Bratera.Common.Extensions;
using Bratera.Foundations.DotNetExtensions.Extensions;
using Bratera.Service.Common.Model;
using XamlForms.Business;
using XamlForms.Model;
using XamlForms.Services.CommonFonc;
using XamlForms.Utils;
using XamlForms.Utils.CustomComponents;
using XamlForms.Utils.Enums;
using XamlForms.Utils.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static Bratera.Common.Constants;
using DateTime = Bratera.Foundations.DotNetExtensions.BclExtensions.DateTime;
using static XamlForms.Utils.CommonVariables;
using static XamlForms.Utils.Constants;
using static XamlForms.Utils.NfParamProvider;

namespace XamlForms.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MissionsOrderListPage : ContentPage
	{
		/// <summary>
		/// Handler for a refresh request; async void so it can be wired as an event-style callback,
		/// which means exceptions from RefreshData are not observed by the caller.
		/// </summary>
		private async void RefreshPage(object sender)
		{
			// Runs the standard page-appearing logic first, then reloads the list.
			base.OnAppearing();
			await RefreshData();
		}
	}
}
