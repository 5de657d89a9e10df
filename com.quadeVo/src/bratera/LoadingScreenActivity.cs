/*
 * Splash screen shown while the view model runs its first synchronisation, passing RefreshLabel as
 * a callback that sets either a network-error or a syncing message. OnStart launches the sync once
 * per activity instance. After the sync, a PIN screen is opened when company settings require a
 * PIN code. The activity then keeps retrying until extended missions are loaded and closes itself.
 * It closes at once when no view model exists.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using NoteDeFraisPortable.Model;
using static NoteDeFraisPortable.Model.ViewModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Android.Content;
using Bratera.Foundations.DotNetExtensions;
using Xamarin.Forms.Internals;
using Android.Runtime;
using Android.Views;
using NoteDeFraisPortable.Helpers;
using AndroidX.Core.Content;
using Bratera.Helpers;

namespace com.quadevo.bratera
{
	[Activity(Theme = "@style/UserExperienceTheme")]
	public class LoadingScreenActivity : Activity
	{
		TextView loadingMessage;
		/// <summary>
		/// Set before the first await, so a second OnStart, such as after returning from the PIN
		/// activity, does not launch another sync.
		/// </summary>
		bool firstSyncStarted;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.activity_loadingscreen);

			// Portrait is locked on every SDK level except O.
			if (Build.VERSION.SdkInt != BuildVersionCodes.O)
			{
				RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			}

			loadingMessage = FindViewById<TextView>(Resource.Id.loadingScreenMessage);
			if (ViewModel.Current != null)
			{
				loadingMessage.Text = ViewModel.Current.Localization.GetLocalizedString("global.progress.first.sync");
			}
        }


		protected async override void OnStart()
		{
            ViewModel.Current?.Device.AppCenterTrackEvent(nameof(LoadingScreenActivity), null);
            base.OnStart();
            if (!firstSyncStarted)
            {
                firstSyncStarted = true;
                await TryFirstSync();
            }
		}

		async Task TryFirstSync()
		{
			if (ViewModel.Current != null)
			{
				await ViewModel.Current.FirstSync(RunOnUiThread, () => RefreshLabel(), this);

                // Finish below closes only this screen; the PIN activity started here stays on
                // top.
                if (!ViewModel.Current.CompanySettings.IsNullOrEmpty() && SettingsHelpers.HasPinCode(ViewModel.Current.CompanySettings))
                {
					Intent intent = new Intent(this, typeof(LocalAuthentificationActivity));
					StartActivityForResult(intent, 0);
                }

                // Each retry waits as FirstSync does after a failed sync, then awaits a new
                // recursive call with no limit, so the screen waits as long as missions stay empty.
                if (ViewModel.Current.ExtendedMissions.IsNullOrEmpty())
				{
					await Task.Delay(500);
					await TryFirstSync();
				}
				else
				{
                    Finish();
				}
			}
			else
			{
				Finish();
			}
        }

		public void RefreshLabel()
		{


			if (ViewModel.Current != null)
			{
				// The message is chosen at each call, so it switches back to the syncing text once
				// the network returns.
				if (!ViewModel.Current.Device.GetIsNetworkConnectionAvailable(ViewModel.Current.Device.ApplicationContext))
				{
					loadingMessage.Text = ViewModel.Current.Localization.GetLocalizedString("exception.client.unknownError");
				}
				else
				{
					loadingMessage.Text = ViewModel.Current.Localization.GetLocalizedString("global.progress.sync");
				}
			}
		}

        /// <summary>
        /// Empty, so the back button does nothing while this screen is shown.
        /// </summary>
        public override void OnBackPressed()
        {
            
        }
   
    }
}
