/*
 * MAUI page that takes a goal from the Shell navigation query and starts a new entry draft in the
 * view model for that goal and the current user.
 */
using Microsoft.Maui.Platform;
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;

namespace Melnolix.Pages;

[QueryProperty(nameof(MetaSelecionada), nameof(MetaSelecionada))]

public partial class NovoLancamentoMetaPage : ContentPage
{
	private MetasDoCasal _metaSelecionada;
	private readonly MetasDoCasalViewModel _viewModel;

	public MetasDoCasal MetaSelecionada
	{
		get
		{
			return _metaSelecionada;
		}

		set
		{
			_metaSelecionada = value;
			// Each assignment discards the previous draft. A null value throws when its Id is
			// read.
			_viewModel.NovoLancamento = new LancamentoDto();
			_viewModel.NovoLancamento.MetasDoCasalId = _metaSelecionada.Id;
			_viewModel.NovoLancamento.PessoaId = App.GetUserContext().User.PessoaId;
			OnPropertyChanged(nameof(MetaSelecionada));
		}
	}

	public NovoLancamentoMetaPage(MetasDoCasalViewModel viewModel)
	{
		InitializeComponent();
		BindingContext = _viewModel = viewModel;
	}
}
