using Melnolix.Domain.Dtos;
using Melnolix.Domain.Enums;
using Melnolix.ViewModels;

namespace Melnolix.Pages
{
    [QueryProperty(nameof(VaciloSelecionado), nameof(VaciloSelecionado))]
    public partial class VaciloDetalhePage
    {
        private Vacilo _vaciloSelecionado;

        public Vacilo VaciloSelecionado
        {
            get => _vaciloSelecionado;
            set
            {
                _vaciloSelecionado = value;

                OnPropertyChanged(nameof(VaciloSelecionado));

                PreencheDados();
            }
        }

        private readonly VacilosViewModel _viewModel;

        public VaciloDetalhePage(VacilosViewModel viewModel)
        {
            InitializeComponent();
            
            _viewModel = viewModel;
        }
        
        private void PreencheDados()
        {
            try
            {
                imgPerfil.ImageSource = VaciloSelecionado.UrlFotoPessoaOrigem;

                lblTitulo.Text = VaciloSelecionado.Titulo;

                lblDescricao.Text = VaciloSelecionado.DescricaoVacilo;
                
                lblData.Text = VaciloSelecionado.DataCadastro.ToString("dd/MM/yyyy HH:mm");
                
                lblComoMeSenti.Text = $"Eu Senti: {(SentimentoVacilo)VaciloSelecionado.ComoMeSenti}";
                
                lblExplicacaoSentimento.Text = $"Explicação sobre o sentimento:\n\n{((SentimentoVacilo)VaciloSelecionado.ComoMeSenti).GetDescription()}";

                GridPodeResolverVacilos.IsVisible = VaciloSelecionado.PessoaIdOrigem == App.GetUserContext().User.PessoaId;
            }
            catch (Exception error)
            {
                #if !DEBUG
                Sentry.SentrySdk.CaptureException(error);
                #endif
            }
        }

        private void ResolveVacilo_OnTapped(object sender, TappedEventArgs e)
        {
            _viewModel.ResolveVaciloCommand.Execute(VaciloSelecionado.Id);
        }
        
        private void NaoResolveVacilo_OnTapped(object sender, TappedEventArgs e)
        {
            
        }

        private async void NavegaMelnolixExplicaPage_OnClicked(object sender, EventArgs e)
        {
            await Shell.Current.Navigation.PushAsync(new Melnolix.Pages.Vacilos.MelnolixExplicaPage(VaciloSelecionado.Id));
        }
    }
}
