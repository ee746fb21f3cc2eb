/*
 * Runs the second sign-up step: the page binds to a shared CadastroViewModel, fills the gender and
 * orientation pickers from fixed lists, and loads states with their cities from the packaged
 * cidades.json. Choosing a state replaces the city picker's items with that state's cities. The
 * next button checks the view model's fields in a fixed order, then requires an age of at least 18
 * before pushing CadastroStep04Page. The skip button checks only the age.
 */
using System.Collections.ObjectModel;
using Melnolix.Provider;
using Melnolix.SDK.Controls;
using Melnolix.ViewModels;


namespace Melnolix.Pages.Cadastro;

public partial class CadastroStep02Page : ContentPage
{
    private readonly CadastroViewModel _cadastroView;

    /// <summary>
    /// Resolves the view model from ServicesProvider and hands it to the constructor below.
    /// </summary>
    public CadastroStep02Page() : this(ServicesProvider.GetService<CadastroViewModel>())
    {
        
    }

    public CadastroStep02Page(CadastroViewModel cadastroView)
    {
        InitializeComponent();
        _cadastroView = cadastroView;
        cadastroView.Step = 2;
        BindingContext = cadastroView;
        pickerDate.SelectedDate = DateTime.Now;

        var generos = new ObservableCollection<Genero>
        {
            new("Masculino"),
            new("Feminino"),
            new("Não Binário"),
            new("Gênero Queer"),
            new("Agênero"),
            new("Bigênero"),
            new("Gênero Fluido"),
            new("Transgênero"),
            new("Dois Espíritos"),
            new("Outro")
        };

        pickerGenero.ItemsSource = generos;

        var orientacoes = new ObservableCollection<OrientacaoSexual>
        {
            new("Heterossexual"),
            new("Homossexual"),
            new("Bissexual"),
            new("Assexual"),
            new("Pansexual"),
            new("Demissexual"),
            new("Queer"),
            new("Questionando"),
            new("Outro")
        };

        // "Nome" makes each picker show the item's Nome property; pickerGenero gets no
        // DisplayMemberPath here.
        pickerOrientacaoSexual.DisplayMemberPath = "Nome";
        pickerOrientacaoSexual.ItemsSource = orientacoes;
        pickerEstados.DisplayMemberPath = "Nome";
        // The returned task is not awaited, so the constructor finishes before the states are
        // loaded, and pickerEstados stays empty until the file has been read.
        FillComboCidade();
    }

    private async Task FillComboCidade()
    {
        // Both using blocks dispose the reader and the stream when the read ends.
        using (var stream = await FileSystem.OpenAppPackageFileAsync("cidades.json"))
        using (var reader = new StreamReader(stream))
        {
            var fileContents = reader.ReadToEnd();
            // An empty file leaves pickerEstados without items.
            if (!string.IsNullOrEmpty(fileContents))
            {
                var estadosOb = Newtonsoft.Json.JsonConvert.DeserializeObject<EstadosResponse>(fileContents);
                pickerEstados.ItemsSource = estadosOb.Estados;
            }
        }
    }

    private void PickerEstados_OnSelectedItemChanged(object sender, EventArgs e)
    {
        // A cleared selection returns early and leaves the current city list in place.
        if ((sender as PickerItemsView)?.SelectedItem == null)
        {
            return;
        }

        var cidades = ((sender as PickerItemsView)?.SelectedItem as Estado)?.Cidades;
        
        // "." shows each city item itself rather than one of its properties.
        pickerCidades.DisplayMemberPath = ".";
        pickerCidades.ItemsSource = cidades;
    }

    private async void btnProximo_Clicked(object sender, EventArgs e)
    {
        // Validation stops at the first missing field, so the alert shows a single message.
        var (isValid, message) = ValidateFields();
        if (!isValid)
        {
            await DisplayAlert("Erro", message, "OK");
            return;
        }

        // Verifica se o usuário tem pelo menos 18 anos
        if (!VerificarMaioridade(_cadastroView.DataNascimento))
        {
            await DisplayAlert("Maior Idade", "Este aplicativo só é permitido para maiores de 18 anos.", "OK");
            return;
        }

        await Shell.Current.Navigation.PushAsync(new CadastroStep04Page());
    }

    private static bool VerificarMaioridade(DateTime dataNascimento)
    {
        // Uses only the date part of today, so the time of day does not affect the result.
        var hoje = DateTime.Today;
        var idade = hoje.Year - dataNascimento.Year;
        
        // Subtrai um ano se o aniversário ainda não passou
        if (dataNascimento.Date > hoje.AddYears(-idade)) idade--;

        return idade >= 18;
    }
    
    public (bool IsValid, string Message) ValidateFields()
    {
        // A DateTime that was never set equals DateTime.MinValue.
        if (_cadastroView.DataNascimento == default)
            return (false, "Data de nascimento não preenchida.");

        if (_cadastroView.Genero == null)
            return (false, "Gênero não selecionado.");

        if (_cadastroView.OrientacaoSexual == null)
            return (false, "Orientação Sexual não selecionada.");

        if (_cadastroView.Estado == null)
            return (false, "Estado não selecionado.");

        if (_cadastroView.Cidade == null)
            return (false, "Cidade não selecionada.");

        return (true, string.Empty); // Se todas as validações passarem
    }


    /// <summary>
    /// Skipping bypasses ValidateFields, so the next page can open with an unset gender,
    /// orientation, state or city.
    /// </summary>
    private async void btnPular_OnClicked(object sender, EventArgs e)
    {
        // Verifica se o usuário tem pelo menos 18 anos
        if (!VerificarMaioridade(_cadastroView.DataNascimento))
        {
            await DisplayAlert("Maior Idade", "Este aplicativo só é permitido para maiores de 18 anos.", "OK");
            return;
        }
        
        await Shell.Current.Navigation.PushAsync(new CadastroStep04Page());  
    }
}
