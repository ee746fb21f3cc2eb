/*
 * Shows one Elogio received through navigation. The QueryProperty attribute assigns
 * ElogioSelecionado, and its setter copies the photo, title, description and date into the named
 * controls.
 */
using CommunityToolkit.Maui.Views;
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;
using Sentry;

namespace Melnolix.Pages.Elogios;

[QueryProperty(nameof(ElogioSelecionado), nameof(ElogioSelecionado))]
public partial class ElogioDetalhePage : ContentPage
{
    private Elogio _elogioSelecionado;
    public Elogio ElogioSelecionado
    {
        get => _elogioSelecionado;
        set
        {
            _elogioSelecionado = value;
            OnPropertyChanged(nameof(ElogioSelecionado));
            // Runs on every assignment, so each new navigation value refreshes the controls.
            PreencheDados();
        }
    }     
    public ElogioDetalhePage()
    {
        InitializeComponent();
    }

    private void PreencheDados()
    {
        try
        {
            imgPerfil.ImageSource = ElogioSelecionado.UrlFotoPessoaOrigem;
            lblTitulo.Text = ElogioSelecionado.Titulo;
            lblDescricao.Text = ElogioSelecionado.Descricao;
            lblData.Text = ElogioSelecionado.DataCadastro.ToString("dd/MM/yyyy HH:mm");
        }
        catch (Exception ex)
        {
            // Failures, such as a null selection, go to Sentry instead of propagating.
            SentrySdk.CaptureException(ex);
        }
    }
}
