/*
 * A choice screen with two tap handlers; each gives a click haptic and then navigates through
 * Shell to the slip-up or praise page.
 */
namespace Melnolix.Pages;

public partial class SelecionarVaciloOuElogioPage : ContentPage
{
	public SelecionarVaciloOuElogioPage()
	{
		InitializeComponent();
	}

    private async void AbreCaixinhaDosVacilos_OnTapped(object? sender, TappedEventArgs e)
    {
        HapticFeedback.Perform(HapticFeedbackType.Click);
        // Relative route name that has to match a route registered with Shell.
        await Shell.Current.GoToAsync($"vacilosPage");
    }

    private async void AbreCaixinhaDosElogios_OnTapped(object? sender, TappedEventArgs e)
    {
        HapticFeedback.Perform(HapticFeedbackType.Click);
        await Shell.Current.GoToAsync($"ElogioPage");
    }
}
