/*
 * Binds the page to the injected calendar view model and resets the date picker to the current
 * time when built and on each navigation.
 */
using Melnolix.ViewModels;

namespace Melnolix.Pages;

public partial class CalendarioCriarRegistroPage : ContentPage
{
    private readonly CalendarioViewModel _calendarioViewModel;

	public CalendarioCriarRegistroPage(CalendarioViewModel calendarioViewModel)
	{
		InitializeComponent();
        // The field and the bindings share one view-model instance.
        BindingContext = _calendarioViewModel = calendarioViewModel;
        dataPicker.SelectedDate = DateTime.Now;

    }
    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        // Repeats the constructor's reset so a reused page doesn't keep an earlier date.
        dataPicker.SelectedDate = DateTime.Now;
    }
}
