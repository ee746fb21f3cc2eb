/*
 * Backs the app shell's flyout menu: each command gives haptic feedback, closes the flyout, and
 * then either navigates to a route or opens the store rating page. On construction, unless the
 * "application_rated" preference is already true, it checks a stored counter in the background.
 * Once that counter reaches 5, it asks the user whether they want to rate the app, and a yes opens
 * the in-app review.
 */
using Plugin.Maui.AppRating;

namespace Melnolix.ViewModels
{
    public partial class AppShellViewModel : BaseViewModel
    {
        readonly IAppRating _appRating;
        const string androidPackageName = "com.example.melnolix";
        const string iOSApplicationId = "id0000000000";

        public AppShellViewModel(IAppRating appRating)
        {
            _appRating = appRating;

            // Once either rating path sets "application_rated" to true, this check is skipped on
            // every later construction.
            if (!Preferences.Get("application_rated", false))
            {
                // Runs off the constructor thread so the check never blocks shell creation; the
                // alert itself is shown on the main thread and awaited from this background task.
                Task.Run(() => CheckAppCountAndRate());
            }
        }

        private async Task CheckAppCountAndRate()
        {
            // The counter defaults to 0 when it was never stored, so a fresh install stays below
            // the threshold.
            var appCountValue = Preferences.Get("application_counter", 0);

            if (appCountValue >= 5)
            {
                var answer = await MainThread.InvokeOnMainThreadAsync(() => Application.Current.MainPage.DisplayAlert("Avalie nosso App", "Você está gostando até agora? Gostaria de deixar um comentário na loja?", "Sim", "Não"));

                if (!answer)
                {
                    // Declining resets the counter, so the prompt is not shown again until the
                    // stored value is back at 5 or more.
                    Preferences.Set("application_counter", 0);
                    return;
                }

                await RateApplicationInApp();
            }
        }

        [RelayCommand]
        async void NavigateToQuemSomos()
        {
            HapticFeedback.Perform(HapticFeedbackType.Click);
            // The flyout is closed before navigating, so the route opens with the menu already
            // hidden.
            Shell.Current.FlyoutIsPresented = false;
            await Shell.Current.GoToAsync("QuemSomosPage");
        }

        [RelayCommand]
        async void NavigateToPoliticaDePrivacidade()
        {
            HapticFeedback.Perform(HapticFeedbackType.Click);
            Shell.Current.FlyoutIsPresented = false;
            await Shell.Current.GoToAsync("PoliticaDePrivacidade");
        }

        [RelayCommand]
        async void NavigateToReportarProblema()
        {
            HapticFeedback.Perform(HapticFeedbackType.Click);
            Shell.Current.FlyoutIsPresented = false;
            await Shell.Current.GoToAsync("ReportarProblemaPage");
        }

        [RelayCommand]
        async void NavigateToAvaliarApp()
        {
            HapticFeedback.Perform(HapticFeedbackType.Click);
            Shell.Current.FlyoutIsPresented = false;
            // Task.Run completes as soon as RateApplicationOnStore has queued its work, so the
            // command does not wait for the store to finish.
            await Task.Run(RateApplicationOnStore);
        }

        private Task RateApplicationOnStore()
        {
            // The store call is queued on the main thread and not awaited here, and the returned
            // completed task only means it was queued. The rated flag is set only after the store
            // call returns.
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await _appRating.PerformRatingOnStoreAsync(androidPackageName, iOSApplicationId, "");
                Preferences.Set("application_rated", true);
            });

            return Task.CompletedTask;
        }

        private Task RateApplicationInApp()
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                await _appRating.PerformInAppRateAsync(false);
            });

            // Unlike the store path, the flag is set right after queuing, before the in-app review
            // has run or finished.
            Preferences.Set("application_rated", true);

            return Task.CompletedTask;
        }

        /// <summary>
        /// The shell has nothing to reload.
        /// </summary>
        public override Task Refresh()
        {
            return Task.CompletedTask;
        }
    }
}
