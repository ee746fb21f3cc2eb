/*
 * Drives the home screen. AtualizaTelaInicialCompleta reloads the signed-in user, saves it as the
 * session when the call succeeds, starts the refresh commands of three child view models and sets
 * the visibility flags from whether the couple has a second partner. Refresh simply awaits that
 * reload. AbreOnboardingSeNecessario shows the onboarding popup only on the first launch of the
 * current build.
 */
using Microsoft.Maui.ApplicationModel;
using Mopups.Services;
using CommunityToolkit.Maui.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Pages.Popups;
using Melnolix.Provider;
using Melnolix.SDK.UI;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Sentry;
using System;
using System.Threading.Tasks;

namespace Melnolix.ViewModels;

public partial class MainPageViewModel : BaseViewModel, IDisposable
{
    [ObservableProperty] private bool mostraBannerConectar;
    [ObservableProperty] private bool mostraMetasDoCasal;
    [ObservableProperty] private bool mostraCaixinhaDoVacilo;

    private readonly IControleSessaoUsuario _controladorDeSessao;
    private readonly ArtigosViewModel _artigosViewModel;
    private readonly IdentificacaoCasalViewModel _identificacaoCasalViewModel;
    private readonly MetasDoCasalViewModel _metasDoCasalViewModel;
    private ParceirosView _parceiros;

    public MainPageViewModel(IControleSessaoUsuario controladorDeSessao, 
        ArtigosViewModel artigosViewModel,
        IdentificacaoCasalViewModel identificacaoCasalViewModel, 
        MetasDoCasalViewModel metasDoCasalViewModel) {
        this._controladorDeSessao = controladorDeSessao;
        this._artigosViewModel = artigosViewModel;
        this._identificacaoCasalViewModel = identificacaoCasalViewModel;
        this._metasDoCasalViewModel = metasDoCasalViewModel;
        _parceiros = ServicesProvider.GetService<ParceirosView>();
        // Shown until the first reload recomputes it from the couple.
        MostraCaixinhaDoVacilo = true;
    }

    [RelayCommand(AllowConcurrentExecutions = false)]
    private async Task AtualizaTelaInicialCompleta() {
        try {
            // IsBusy is reset in both the success path and the catch, so a failure does not leave
            // the screen busy.
            IsBusy = true;
            var loggedUser = await ServicesProvider.GetService<ILoginService>().GetUserMe();

            if (loggedUser.IsSuccess) {
                // Only a loaded session replaces the current one; a failed call keeps it.
                App.UsuarioLogado = loggedUser.Result;

                await _controladorDeSessao.SalvaSessaoAsync(loggedUser.Result.User, loggedUser.Result.Casal);
            }

            // ICommand.Execute returns void, so these child refreshes are started but not awaited
            // here and may finish after the flags below are set.
            _identificacaoCasalViewModel.RefreshCommand.Execute("");
            _artigosViewModel.RefreshCommand.Execute("");
            _metasDoCasalViewModel.ReloadCommand.Execute("");

            // The flags read the session context after the possible update above. With no couple
            // or a couple whose Pessoa2 is null, the banner shows and goals and the vacilo box
            // hide; once Pessoa2 is set, it is the reverse.
            MostraBannerConectar = App.GetUserContext().Casal?.Pessoa2 == null;   
            MostraMetasDoCasal = !MostraBannerConectar; 
            MostraCaixinhaDoVacilo = !MostraBannerConectar; 

            IsBusy = false;
        }
        catch (Exception e) {
            SentrySdk.CaptureException(e);
            IsBusy = false;
        }
    }

    [RelayCommand]
    private async Task AbreOnboardingSeNecessario() {
        if (VersionTracking.IsFirstLaunchForCurrentBuild) {
            // The push is not awaited, so the command completes before the popup appears.
            MopupService.Instance.PushAsync(new OnboardingPopUp(), true);            
        }
    }
    
    [RelayCommand]
    public override async Task Refresh() {
        await AtualizaTelaInicialCompleta();
    }

    public void Dispose() {
    }
}
