/*
 * Builds the greeting, photo and points text shown for the logged-in couple, first from values
 * cached in Preferences and then from the user context and ICasalService. Refresh runs the name
 * step before the points step. Each step writes its result back to Preferences so the next start
 * can show it at once. Bound properties are updated inside MainThread.BeginInvokeOnMainThread.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Services.Interfaces;
using Melnolix.Services.Rests;
using Melnolix.Provider;
using System.Globalization;

namespace Melnolix.ViewModels
{
    public partial class IdentificacaoCasalViewModel : BaseViewModel
    {
        [ObservableProperty]
        private string? ranking;

        [ObservableProperty]
        private string? detalhesRanking;

        [ObservableProperty]
        private string? nomeCasal;

        [ObservableProperty]
        private string? imgCasal;

        public IdentificacaoCasalViewModel()
        {
            // Placeholders shown until Refresh replaces them.
            Ranking = $"Pontos: ";
            NomeCasal = "Olá,";
            ImgCasal = "no_image_profile";
            DetalhesRanking = "";
        }

        [RelayCommand]
        public override async Task Refresh()
        {
            await RefreshCasalAsync();

            await GetPontosAsync();
        }

        private async Task GetPontosAsync()
        {
            try
            {

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    // Shows the cached text, which already holds the full "Pontos: ..." label, or
                    // an empty string when nothing has been cached.
                    Ranking = Preferences.Default.Get("pontos", string.Empty);
                });


                var casalService = ServicesProvider.GetService<ICasalService>();

                // A couple without an id keeps the cached text and skips the request.
                if (App.GetUserContext().Casal.Id == null)
                {
                    return;
                };

                var response = await casalService.GetPontos(App.GetUserContext().Casal.Id);

                if (response is null)
                {
                    return;
                }

                // A TotalPontos of 120 gives "Pontos: 120", the exact string cached and shown.
                var pontosRanking = $"Pontos: {response.TotalPontos}";

                Preferences.Default.Set("pontos", pontosRanking);

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Ranking = pontosRanking;
                    DetalhesRanking = response.Detalhes;
                });
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        private async Task RefreshCasalAsync()
        {
           // All the work, including the try, runs inside the main-thread block, so an exception
           // raised there is caught in it rather than by the caller.
           MainThread.BeginInvokeOnMainThread(() =>
           {
               try
               {
                   NomeCasal = Preferences.Get("nome_casal", string.Empty);

                   var textInfo = new CultureInfo("pt-BR", false).TextInfo;

                   var nome = "";
                   if (App.GetUserContext().Casal.Pessoa1 != null && App.GetUserContext().Casal.Pessoa2 != null)
                   {
                       // With two people, each name is lowercased, cut to its first word and
                       // title-cased with pt-BR rules, then joined with " e ".
                       var nomeCasal = textInfo.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower().Split(' ')[0]) + " e " + textInfo.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome.ToLower().Split(' ')[0]);

                       ImgCasal = (String.IsNullOrEmpty(App.GetUserContext()?.Casal?.UrlFotoCasal)) ? "no_image_profile":  App.GetUserContext()?.Casal?.UrlFotoCasal;
                       nome = "Olá,\n" + nomeCasal;
                   }
                   else
                   {
                       // With one person, that person's profile photo and full title-cased name
                       // are used; a missing Pessoa1 throws here and is caught below.
                       ImgCasal = (App.GetUserContext().Casal.Pessoa1.UrlFotoPerfil == null) ? "no_image_profile" : App.GetUserContext().Casal.Pessoa1.UrlFotoPerfil;

                       nome = "Olá,\n" + textInfo.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower());
                   }

                   Preferences.Set("nome_casal", nome);

                   NomeCasal = nome;
               }
               catch (Exception ex)
               {
                   Sentry.SentrySdk.CaptureException(ex);
               }
            });
        }
    }
}
