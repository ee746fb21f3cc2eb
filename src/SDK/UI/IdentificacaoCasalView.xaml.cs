/*
 * A .NET MAUI view whose tap handlers each play a haptic click, then toggle the Shell flyout, show
 * ranking details from its view model, or navigate to the couple-profile route or a new MatchGame
 * page. The async handlers report failures to Sentry.
 */
using Melnolix.Pages;
using Melnolix.Provider;
using Melnolix.ViewModels;
using Sentry;

namespace Melnolix.SDK.UI;

public partial class IdentificacaoCasalView : ContentView
{
	private readonly IdentificacaoCasalViewModel _viewModel;
	private string _detalhes = "";

	public IdentificacaoCasalView()
	{
		InitializeComponent();
		// The same resolved view model instance serves as the XAML binding source and supplies
		// DetalhesRanking to the details alert.
		BindingContext = _viewModel = ServicesProvider.GetService<IdentificacaoCasalViewModel>();
	}

	private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
	{
		try
		{
			HapticFeedback.Default.Perform(HapticFeedbackType.Click);
			await Shell.Current.GoToAsync("perfilCasal");
		}
		catch (Exception ex)
		{
			// The handler is async void, so the catch is what keeps a navigation failure from
			// escaping the tap event.
			SentrySdk.CaptureException(ex);
		}
	}

	private void AbreMenuLateral_OnTapped(object sender, TappedEventArgs e)
	{
		HapticFeedback.Perform(HapticFeedbackType.Click);
		// Inverts the current state, so the same tap both opens and closes the flyout.
		Shell.Current.FlyoutIsPresented = Shell.Current.FlyoutIsPresented == false;
	}

	private async void abreDetalhesRanking_OnTapped(object sender, TappedEventArgs e)
	{
		try
		{
			HapticFeedback.Default.Perform(HapticFeedbackType.Click);
			await Microsoft.Maui.Controls.Application.Current.MainPage.DisplayAlert("Detalhes", _viewModel.DetalhesRanking, "OK");
		}
		catch (Exception ex)
		{
			SentrySdk.CaptureException(ex);
		}
	}

	private async void lblAbreGames_OnTapped(object sender, TappedEventArgs e)
	{
		try
		{
			HapticFeedback.Default.Perform(HapticFeedbackType.Click);
			await Shell.Current.Navigation.PushAsync(new MatchGame());
		}
		catch (Exception ex)
		{
			SentrySdk.CaptureException(ex);
		}
	}
}
