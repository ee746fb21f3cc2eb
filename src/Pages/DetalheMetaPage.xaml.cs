/*
 * Shows one couple goal that Shell passes in as MetaSelecionada. It sends loading, deposit removal
 * and goal removal to the shared MetasDoCasalViewModel, by the goal's Id or by the deposit. On
 * each arrival, OnNavigatedTo asks the view model to load the goal's details. Every reload of the
 * view model's goal list then replaces MetaSelecionada with the fresh object that has the same Id.
 */
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;

namespace Melnolix.Pages;

[QueryProperty(nameof(MetaSelecionada), nameof(MetaSelecionada))]
public partial class DetalheMetaPage : ContentPage
{
    private MetasDoCasal _metaSelecionada;
    private readonly MetasDoCasalViewModel _viewModel;

    public MetasDoCasal MetaSelecionada
    {
        get => _metaSelecionada;
        set
        {
            _metaSelecionada = value;
            OnPropertyChanged(nameof(MetaSelecionada));
        }
    }

    public DetalheMetaPage(MetasDoCasalViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = _viewModel = viewModel;
        // Depois de cada recarga das metas (novo lançamento, lançamento removido) mostra a versão
        // nova desta meta, com os totais refeitos.
        _viewModel.PropertyChanged += (sender, e) =>
        {
            // With no match, or with a null list, the current object is kept, so the page is not
            // left without a goal.
            if (e.PropertyName == nameof(MetasDoCasalViewModel.MetasDoCasal))
                MetaSelecionada = _viewModel.MetasDoCasal?.FirstOrDefault(m => m.Id == MetaSelecionada?.Id) ?? MetaSelecionada;
        };
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        _viewModel.CarregaDetalheMetaCommand.Execute(MetaSelecionada?.Id);
    }

    private async void NovoLancamento_OnTapped(object sender, TappedEventArgs e)
    {
        // The whole goal object goes to the next page, not just its Id, under the key
        // MetaSelecionada.
        await Shell.Current.GoToAsync("novoLancamentoMetaCasal", new ShellNavigationQueryParameters
        {
            { "MetaSelecionada", MetaSelecionada }
        });
    }

    private void CardDetalheMetaView_OnRemoverClicked(object sender, LancamentoDto lancamento)
    {
        _viewModel.DeleteLancamentoCommand.Execute(lancamento);
    }

    private void RemoverMeta_OnClicked(object sender, EventArgs e)
    {
        _viewModel.RemoveMetaCommand.Execute(MetaSelecionada?.Id);
    }
}
