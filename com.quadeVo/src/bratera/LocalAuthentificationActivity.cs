/*
 * PIN lock screen built on BlurLockView, used both to enter a stored 4-digit PIN and to set a new
 * one. With no stored auth settings, the user sets a PIN in two steps: the first entry becomes the
 * expected password, the second must match it, and a match is saved through the view model. With a
 * stored PIN, each wrong entry counts toward a limit of five. On reaching it, the view is
 * disabled, the delay start is recorded and a 10-second timer polls the view model until input may
 * be re-enabled. A correct entry finishes the activity.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Graphics.Drawables;
using Com.Nightonke.Blurlockview;
using Bratera.Foundations.DotNetExtensions;
using NoteDeFraisPortable.Model;
using System.Threading;
using NoteDeFraisPortable.Helpers;
using Android.Widget;
using Android.Content;
using com.quadeVo;

namespace com.quadevo.bratera
{
    [Activity(Label = "LocalAuthentificationActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, NoHistory = false, LaunchMode = Android.Content.PM.LaunchMode.SingleTask)]
	public class LocalAuthentificationActivity : Activity, BlurLockView.IOnPasswordInputListener, BlurLockView.IOnLeftButtonClickListener
	{
		BlurLockView lockView;
		protected BrateraApplication brateraApplication;
		bool isUserGoingToConfigurePin;
		bool isUserUsingLocalAuthentification;
		bool isLockViewDisabled;
		bool isUserInFirstStepOfConfiguringPasscode;
		const string defaultPassCode = "xxxx";
		int incorrectPassCodeAttempts;
		string userPin;
		string passwordFromFirstStep;
		Timer disableLockViewTimer;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			brateraApplication = (BrateraApplication)ApplicationContext;

			RequestWindowFeature(Android.Views.WindowFeatures.NoTitle);
			Window.AddFlags(Android.Views.WindowManagerFlags.ForceNotFullscreen);
            Window.AddFlags(Android.Views.WindowManagerFlags.Fullscreen);

            SetContentView(Resource.Layout.activity_authentification);

			lockView = FindViewById<BlurLockView>(Resource.Id.lockView);
			lockView.Background = new ColorDrawable(Android.Graphics.Color.ParseColor(ViewModel.Current.CompanyThemeHandler.CompanyTheme.PrimaryColor));
			lockView.SetType(Password.Number, false);
			lockView.IncorrectInputTimes = 5;
			incorrectPassCodeAttempts = 0;
			passwordFromFirstStep = null;

			Dictionary<string, string> authSettings = ViewModel.Current.GetLocalAuthentificationSettings();
			isUserGoingToConfigurePin = authSettings.IsNullOrEmpty();
			isUserInFirstStepOfConfiguringPasscode = isUserGoingToConfigurePin;
			userPin = null;
			// When configuring, the && short-circuits, TryGetValue is not called and userPin stays
			// null; non-empty settings without "UserPIN" leave both flags false.
			isUserUsingLocalAuthentification = !isUserGoingToConfigurePin && authSettings.TryGetValue("UserPIN", out userPin);

			// Both branches hide the back button; ToggleTitleMessage shows it again only in the
			// confirm step.
			if (isUserUsingLocalAuthentification && !string.IsNullOrWhiteSpace(userPin))
			{
				lockView.SetCorrectPassword(userPin);
				lockView.LeftButton.Visibility = Android.Views.ViewStates.Gone;
			}
			else
			{
				lockView.SetCorrectPassword(defaultPassCode);
				lockView.LeftButton.Visibility = Android.Views.ViewStates.Gone;
			}

			ToggleTitleMessage();
			lockView.SetRightButton(ViewModel.Current.Localization.GetLocalizedString("item.form.delete"));
			lockView.SetLeftButton(ViewModel.Current.Localization.GetLocalizedString("appBar.button.back"));
			lockView.SetOnLeftButtonClickListener(this);
			lockView.SetOnPasswordInputListener(this);
		}


        protected async override void OnStart()
        {
			ViewModel.Current.Device.AppCenterTrackEvent(nameof(LocalAuthentificationActivity), null);
			base.OnStart();
        }

		protected override void OnResume()
		{
			base.OnResume();

			// A lockout delay still running from an earlier session keeps the view disabled
			// through the timer; otherwise input is enabled.
			if (!ViewModel.Current.IsLocalAuthentificationDelayFinished(true))
	        {
				RunDisableLockViewTimer();
	        }
	        else
            {
				ToggleLockView(false);
            }
		}

        public void Correct(string password)
        {
			// The PIN is saved only in configuration mode, with the string "False" as the second
			// argument; a correct entry of a stored PIN just finishes.
			if (isUserGoingToConfigurePin && !string.IsNullOrWhiteSpace(password))
			{
				ViewModel.Current.SetLocalAuthentificationSettings(password, false.ToString());
            }

            Finish();
		}

        public void RunDisableLockViewTimer()
        {
            // A due time of zero makes the first tick run at once, so a running delay disables the
            // view immediately, then it is rechecked every 10 seconds; the tick that sees the
            // delay finished calls ToggleLockView(false), which disposes this timer.
            var startTimeSpan = TimeSpan.Zero;
			var periodTimeSpan = TimeSpan.FromSeconds(10);

			disableLockViewTimer = new Timer((e) =>
			{
				RunOnUiThread(() =>
				{
					ToggleLockView(!ViewModel.Current.IsLocalAuthentificationDelayFinished(true));
				});
			}, null, startTimeSpan, periodTimeSpan);
        }

        public void Incorrect(string password)
        {
            // During configuration, an entry that does not match the expected password reaches
            // here and is treated as a step of setting the PIN, never as a failed attempt.
            if (isUserGoingToConfigurePin)
            {
				ConfirmPasscode(password);
			}
            else
            {
				Toast.MakeText(this, ViewModel.Current.Localization.GetLocalizedString("authentification.passCode.wrongPinCode"), ToastLength.Short).ShowSafe(this);

				// vibrate:
				var v = (Vibrator)GetSystemService(Context.VibratorService);
				if(v?.HasVibrator == true)
				{
					v.Vibrate(300);
				}

				incorrectPassCodeAttempts++;
				// The fifth consecutive wrong entry raises the count from 4 to 5, disables the
				// view and resets the count to 0 for the next round.
				if (incorrectPassCodeAttempts >= 5)
				{
					ToggleLockView(true);
					ViewModel.Current.StartLocalAuthentificationDisabledDelay(DateTime.UtcNow);
					RunDisableLockViewTimer();
					incorrectPassCodeAttempts = 0;
				}
			}
            
        }

		void ToggleLockView(bool shouldDisableLockView)
		{
			isLockViewDisabled = shouldDisableLockView;
            
			if (shouldDisableLockView)
			{
                lockView.SetPasswordLength(0);
                lockView.SetCorrectPassword(string.Empty);
                lockView.RightButton.Visibility = Android.Views.ViewStates.Gone;
			}
			else
			{
                // Re-enabling restores the expected password for the current mode: the stored PIN,
                // or during configuration the first-step entry, falling back to defaultPassCode
                // before one exists.
                lockView.SetPasswordLength(4);
				if (isUserUsingLocalAuthentification)
                {
					lockView.SetCorrectPassword(userPin);
                }
                else
                {
					lockView.SetCorrectPassword(passwordFromFirstStep ?? defaultPassCode);
				}
				lockView.RightButton.Visibility = Android.Views.ViewStates.Visible;

                if (disableLockViewTimer != null)
                {
					// Disposing here ends the polling once input is back; a later lockout creates
					// a new timer.
					disableLockViewTimer.Dispose();
				}
			}

			ToggleTitleMessage();
        }

		/// <summary>
		/// Required by the password listener interface; single-digit input needs no handling.
		/// </summary>
		public void Input(string password)
        {
            
		}

        /// <summary>
        /// The back button is visible only in the confirm step; clicking it restarts configuration
        /// from the first step.
        /// </summary>
        public void OnClick()
        {
			if (isUserGoingToConfigurePin)
			{
				ConfirmPasscode(null);
            }
		}

        public void ConfirmPasscode(string userPin)
        {
			if (isUserGoingToConfigurePin)
			{
				if (userPin.IsNullOrEmpty())
                {
					isUserInFirstStepOfConfiguringPasscode = true;
					passwordFromFirstStep = null;
                    lockView.SetCorrectPassword(defaultPassCode);
				}
				else if (passwordFromFirstStep == null || userPin.Equals(passwordFromFirstStep, StringComparison.InvariantCultureIgnoreCase))
                {
					passwordFromFirstStep = userPin;
					isUserInFirstStepOfConfiguringPasscode = false;
                    lockView.SetCorrectPassword(userPin);
				}

				ToggleTitleMessage();
			}
		}

        /// <summary>
        /// Checks run in priority order, so the configuration titles win over the disabled state.
        /// </summary>
        public void ToggleTitleMessage()
        {
			string title = string.Empty;
            lockView.LeftButton.Visibility = Android.Views.ViewStates.Gone;

            if (isUserInFirstStepOfConfiguringPasscode)
			{
				title = ViewModel.Current.Localization.GetLocalizedString("authentification.passCode.configure");
			}
			else if (isUserGoingToConfigurePin)
			{
				title = ViewModel.Current.Localization.GetLocalizedString("authentification.passCode.confirm");
				lockView.LeftButton.Visibility = Android.Views.ViewStates.Visible;
			}
			else if (isLockViewDisabled)
			{
				// The 5 passed in matches the attempt limit in Incorrect.
				title = ViewModel.Current.Localization.GetLocalizedString("authentification.passCode.notAllowed", 5);
			}
			else
			{
				title = ViewModel.Current.Localization.GetLocalizedString("authentification.passCode.title");
			}

			lockView.SetTitle(title);
		}

        /// <summary>
        /// Empty, so the lock cannot be dismissed with the back button.
        /// </summary>
        public override void OnBackPressed()
        {
            
        }

        protected override void OnStop()
        {
            base.OnStop();
            // Stopping disposes the timer so its callback no longer runs while hidden; OnResume
            // starts a new one if the delay is still running.
            if (disableLockViewTimer != null)
            {
				disableLockViewTimer.Dispose();
			}
		}
    }
}
