/*
 * Sixth page of the registration flow. The parameterless constructor gets a CadastroViewModel from
 * ServicesProvider. Either button pushes a new CadastroStep07Page.
 */
namespace Melnolix.Pages.Cadastro;
public partial class CadastroStep06Page : global::Microsoft.Maui.Controls.ContentPage
{
    public CadastroStep06Page() : this(Melnolix.Provider.ServicesProvider.GetService<Melnolix.ViewModels.CadastroViewModel>())
    {
    }

    public CadastroStep06Page(Melnolix.ViewModels.CadastroViewModel cadastroView)
    {
        InitializeComponent();
        // Step is set to 6 before the view model becomes the binding context.
        cadastroView.Step = 6;
        BindingContext = cadastroView;
    }

    async void Pular_Clicked(System.Object sender, System.EventArgs e)
    {
        await Shell.Current.Navigation.PushAsync(new CadastroStep07Page());
    }

    async void Button_Clicked(System.Object sender, System.EventArgs e)
    {
        await Shell.Current.Navigation.PushAsync(new CadastroStep07Page());
    }
}
