/*
 * Seventh page of the registration flow. It binds the CadastroViewModel from ServicesProvider and
 * sets Step to 7.
 */
namespace Melnolix.Pages.Cadastro;
public partial class CadastroStep07Page : global::Microsoft.Maui.Controls.ContentPage
{
    public CadastroStep07Page() : this(Melnolix.Provider.ServicesProvider.GetService<Melnolix.ViewModels.CadastroViewModel>())
    {
    }

    public CadastroStep07Page(Melnolix.ViewModels.CadastroViewModel cadastroView)
    {
        InitializeComponent();
        cadastroView.Step = 7;
        BindingContext = cadastroView;
        // Every new instance of this page adds one more handler to the view model's event.
        cadastroView.OnErrorAoCriarConta += ErroAoCriarConta;
    }

    async void ErroAoCriarConta(object sender, System.EventArgs e)
    {
    }

    async void Button_Clicked(System.Object sender, System.EventArgs e)
    {
        // Removes all pushed registration steps and returns to the root page of the navigation
        // stack.
        await Shell.Current.Navigation.PopToRootAsync();
    }
}
