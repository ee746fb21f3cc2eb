/*
 * First step of a registration flow: it sets the bound view model's step to 1, then on the
 * continue button checks name, email and both password fields in order. The first failed check
 * shows an alert and stops; if all pass, it opens the step-two page. Other handlers go back to the
 * root page or show and hide the passwords.
 */
namespace Melnolix.Pages;

using ViewModels;
using Provider;
using Melnolix;
using System.Linq;

public partial class CadastroStep01Page : ContentPage
    {
        private CadastroViewModel _viewModel;

        /// <summary>
        /// Resolves the view model from ServicesProvider and passes it to the other constructor.
        /// </summary>
        public CadastroStep01Page()
            : this(ServicesProvider.GetService<CadastroViewModel>())
        { }

        public CadastroStep01Page(CadastroViewModel cadastroView)
        {
            InitializeComponent();

            cadastroView.Step = 1;
            // The same instance is kept in the field so the click handlers read what the bindings
            // wrote.
            BindingContext = _viewModel = cadastroView;
        }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        // Verifica se todos os campos estão preenchidos
        if (string.IsNullOrEmpty(_viewModel.Nome))
        {
            await Application.Current.MainPage.DisplayAlert("Aviso", "Preencha o seu nome completo", "OK");
            return;
        }

        if (string.IsNullOrEmpty(_viewModel.Email))
        {
            await Application.Current.MainPage.DisplayAlert("Aviso", "Preencha o seu email", "OK");
            return;
        }

        // Either field being empty is enough to show this alert.
        if (string.IsNullOrEmpty(_viewModel.Password) || string.IsNullOrEmpty(_viewModel.ConfirmPassword))
        {
            await Application.Current.MainPage.DisplayAlert("Aviso", "Preencha a senha e confirmação de senha.", "OK");
            return;
        }

        // Verifica se as senhas são iguais
        if (!_viewModel.Password.Equals(_viewModel.ConfirmPassword))
        {
            await Application.Current.MainPage.DisplayAlert("Aviso", "As senhas não conferem.", "OK");
            return;
        }

        // Verifica se a senha é válida
        if (!IsValid(_viewModel.Password))
        {
            await Application.Current.MainPage.DisplayAlert("Aviso", "A senha deve conter pelo menos uma letra maiúscula, uma letra e um caractere especial.", "OK");
            return;
        }

        // Navega para a próxima página
        Shell.Current.Navigation.PushAsync(new Cadastro.CadastroStep02Page());
    }


    //pra voltar num botao
    private async void btnVoltar_OnClicked(object sender, EventArgs e)
    {
        await Shell.Current.Navigation.PopToRootAsync();
    }

    /// <summary>
    /// The check is true only if there is an uppercase letter and a character that is neither
    /// letter nor digit. Digits are not required. "Abc!" passes, while "abc1!" fails for lack of an
    /// uppercase letter, and "A b" passes because the space counts as the special character.
    /// </summary>
    private bool IsValid(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
        {
            return false;
        }

        var hasUpperCase = input.Any(char.IsUpper);
        var hasLetter = input.Any(char.IsLetter);
        var hasSpecialChar = input.Any(ch => !char.IsLetterOrDigit(ch));

        return hasUpperCase && hasLetter && hasSpecialChar;
    }

    private void MostrarSenha_OnTapped(object sender, TappedEventArgs e)
    {
        // Each entry is flipped on its own, so they stay in step only if both start with the same
        // state.
        this.txtSenha1.IsPassword = !this.txtSenha1.IsPassword;
        this.txtSenha2.IsPassword = !this.txtSenha2.IsPassword;

        HapticFeedback.Perform(HapticFeedbackType.Click);

        this.imgSenha1.Source = this.txtSenha1.IsPassword ? "eye_icon" : "eye_icon_off";
        this.imgSenha2.Source = this.txtSenha1.IsPassword ? "eye_icon" : "eye_icon_off";
    }
}
