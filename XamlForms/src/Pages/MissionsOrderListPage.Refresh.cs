/*
 * Reruns the page's base appearing logic, then awaits a data reload to refresh the missions order
 * list.
 */
using System;
using System.Runtime.CompilerServices;
using Bratera.Service.Common.Model;
using XamlForms.Utils;
using XamlForms.Utils.CustomComponents;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace XamlForms.Pages
{
	public partial class MissionsOrderListPage : ContentPage
	{
		private async void RefreshPage(object sender)
		{
			// Calling base skips any OnAppearing override in this class and runs only the base
			// implementation.
			base.OnAppearing();
			await RefreshData();
		}
	}
}
