/*
 * Shows the elogios list: each navigation to the page reloads it through the view model, and taps
 * open the creation page or the detail page with the tapped item.
 */
using System.Collections.Immutable;
using Melnolix.ViewModels;

namespace Melnolix.Pages.Elogios;

public partial class ElogioPage : ContentPage
{
    
   private readonly ElogioViewModel _viewModel;

   public ElogioPage(ElogioViewModel viewModel)
   {
       InitializeComponent();
       // The XAML bindings and the command call below share this one view-model instance.
       BindingContext = _viewModel = viewModel;
   }
   
   protected override void OnNavigatedTo(NavigatedToEventArgs args)
   {
       // Runs on every arrival, so returning from creation or detail reloads the list.
       _viewModel.CarregaElogiosCommand.Execute("");
   }

   
   private async void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
   {
       await Shell.Current.GoToAsync("CriarElogioPage");
   }

   private void NavegaParaDetalhesElogio_OnTapped(object? sender, TappedEventArgs e)
   {
       HapticFeedback.Perform(HapticFeedbackType.Click);
       // A tap parameter that is not an Elogio becomes null and is still passed on.
       var elogio = e.Parameter as Domain.Dtos.Elogio;
       var parameters = new ShellNavigationQueryParameters()
       {
           { "ElogioSelecionado", elogio }
       };    
       Shell.Current.GoToAsync("ElogioDetalhePage", parameters);
   }
}
