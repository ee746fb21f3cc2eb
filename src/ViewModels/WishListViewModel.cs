/*
 * Shows and edits the wish list of one person, whose id is passed to the constructor and used for
 * every load. Whether the add banner shows, and which empty-list text appears, depend on whether
 * that id is the signed-in user's own; both are decided once at construction. Creating and
 * removing items go through the wish service and, on success, reload the list through Refresh.
 * Creation also navigates back one page.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Melnolix.Domain.Dtos;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Melnolix.Services.Rests;

namespace Melnolix.ViewModels
{

    public partial class WishListViewModel : BaseViewModel
    {
        IWishService _service;
        /// <summary>
        /// Whose list is loaded; it is fixed for the life of the view model.
        /// </summary>
        string _pessoaId;

        [ObservableProperty]
        private List<WishItem> wishList;

        [ObservableProperty]
        private bool showAddBanner;
        
        [ObservableProperty]
        private string textoItemsNaoCadastrados;

        [ObservableProperty]
        private string nome;

        [ObservableProperty]
        private string link;

        public WishListViewModel(IWishService service, string PessoaId)
        {
            _service = service;
            _pessoaId = PessoaId;
            // True only when the list is one's own. PrepareTexts reads this value, so it must be
            // set first.
            ShowAddBanner = PessoaId == App.GetUserContext().User.PessoaId ? true : false;
            PrepareTexts();
        }

        void PrepareTexts()
        {
            TextoItemsNaoCadastrados = ShowAddBanner 
                ? "Cadastre aqui todos os presentes que deseja ganhar do seu amor"
                : "Seu amor ainda não cadastrou nada. (sorte né rs)";
        }

        [RelayCommand(AllowConcurrentExecutions = false)]
        async Task CreateNewItem()
        {
            try
            {
                if (string.IsNullOrEmpty(Link) || string.IsNullOrEmpty(Nome))
                {
                    ErrorMessage = "Preencha todos os campos";
                    return;
                }

                if (!Link.ToLower().StartsWith("http")) {
                    ErrorMessage = "Insira um link válido.";
                    return;
                }

                IsBusy = true;
                // The item is saved under the signed-in user's PessoaId, not under _pessoaId.
                var result = await _service.CreateItemAsync(new WishItem
                {
                    PessoaId = App.GetUserContext().User.PessoaId,
                    Link = Link,
                    Descricao = Nome
                });
                IsBusy = false;
                // On a false result the page stays open and says so.
                if (result)
                {
                    ErrorMessage = "";
                    await Refresh();
                    await Shell.Current.GoToAsync("..");
                }
                else
                {
                    ErrorMessage = "Ocorreu um erro inesperado. Por favor, tente novamente mais tarde.";
                }

            }
            catch (Exception ERR)
            {
                // An exception clears the busy flag and shows the same generic message as a false
                // result.
                Sentry.SentrySdk.CaptureException(ERR);
                IsBusy = false;
                ErrorMessage = "Ocorreu um erro inesperado. Por favor, tente novamente mais tarde.";
            }

        }

        [RelayCommand(AllowConcurrentExecutions = false)]
        async Task RemoveItem(string id)
        {
            try
            {
                var result = await _service.RemoveItemAsync(id);
                // A false result leaves the list as it is and shows no message.
                if (result)
                {
                    await Refresh();
                }

            }
            catch (Exception ERR)
            {
                Sentry.SentrySdk.CaptureException(ERR);
            }

        }

        /// <summary>
        /// Marking it as a command lets the view bind to the generated RefreshCommand, while the
        /// other methods still call it directly.
        /// </summary>
        [RelayCommand]
        public override async Task Refresh()
        {
            try
            {
                IsBusy = true;
                WishList = await _service.GetWishList(_pessoaId);
                IsBusy = false;
            }
            catch (Exception ERR)
            {
                Sentry.SentrySdk.CaptureException(ERR);
                IsBusy = false;
            }
        }
    }
}
