/*
 * Code-behind for a couple profile page. It binds the injected view model and reloads the couple
 * data each time the page is navigated to. It also handles taps for logout, the wishlist, changing
 * the photo and deleting the account. When the view model raises its photo-changed event, the page
 * renews the login profile and, if that succeeds, refreshes the app-wide logged user. A photo
 * change goes through picking or capturing, a copy into the cache directory, an oval square crop
 * on the main thread, and then the view model's update command.
 */
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using Microsoft.Maui.Storage;
using Melnolix.Domain;
using Melnolix.Domain.Dtos;
using Melnolix.Domain.Enums;
using Melnolix.Provider;
using Melnolix.Services;
using Melnolix.Services.Interfaces;
using Melnolix.ViewModels;
using Plugin.Maui.ImageCropper;
using Sentry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Melnolix.Push;


namespace Melnolix.Pages
{
    public partial class PerfilCasalPage
    {
        private readonly INavigationService _navigationService;

        private readonly PerfilCasalViewModel _viewModel;
        private readonly IToastService _toastService;
        private readonly IControleSessaoUsuario _controleSessaoUsuario;

        /// <summary>
        /// Collaborators come in through the constructor. The view model becomes the binding
        /// context, and its photo-changed event is wired to refresh the logged user.
        /// </summary>
        public PerfilCasalPage(PerfilCasalViewModel viewModel, IToastService toastService, IControleSessaoUsuario controleSessaoUsuario)
        {
            InitializeComponent();
            _viewModel = viewModel;
            BindingContext = _viewModel;
            _toastService = toastService;
            _controleSessaoUsuario = controleSessaoUsuario;

            _viewModel.OnFotoPerfilAlterada += AtualizaUsuarioLogado;
        }

        /// <summary>
        /// The dir argument is ignored. App.UsuarioLogado is replaced only when Renew returns true
        /// and GetUserMe succeeds; otherwise it keeps its previous value.
        /// </summary>
        private async void AtualizaUsuarioLogado(object sender, string dir)
        {
            var renew = await ServicesProvider.GetService<ILoginProfileRenewer>().Renew();

            if (renew)
            {
                var usuario = await ServicesProvider.GetService<ILoginService>().GetUserMe();
                if (usuario.IsSuccess)
                    App.UsuarioLogado = usuario.Result;
            }
        }

        /// <summary>
        /// The load command runs on every navigation to the page, so returning from the wishlist or
        /// a modal reloads the couple data.
        /// </summary>
        protected override void OnNavigatedTo(Microsoft.Maui.Controls.NavigatedToEventArgs args)
        {
            base.OnNavigatedTo(args);

             _viewModel.LoadCasalCommand.Execute(null);
        }

        /// <summary>
        /// The handler calls DeslogaUsuario without awaiting it, because that method is itself
        /// async void.
        /// </summary>
        private async void Button_OnClicked(object sender, EventArgs e)
        {
            DeslogaUsuario();
        }

        private async void DeslogaUsuario()
        {
            // DisplayAlert returns false for the Cancelar button, so choosing it leaves everything
            // as it was.
            if (await DisplayAlert(
                    "Sair?",
                    "Deseja desconectar da sua conta?",
                    "Sim",
                    "Cancelar") == false)
                return;


            // The stored credentials are removed before the push sign-out and session removal, so
            // a failure in those awaits still leaves no saved login; it is reported and the logout
            // goes on.
            SecureStorage.Remove("email");
            SecureStorage.Remove("pass");
            SecureStorage.RemoveAll();

            // Push sign-out runs before session removal. If push sign-out throws, session removal
            // is skipped, the error goes to Sentry, and the logout continues.
            try
            {
                await ServicesProvider.GetService<IPushService>().Loggout();

                await _controleSessaoUsuario.RemoveSessaoAsync();
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

                        
            Preferences.Default.Remove("pula_login");

            // The cached service provider is cleared before returning to root; the next lookup
            // reads the app's provider again.
            ServicesProvider.Reset();
            // PopToRootAsync is not awaited, so DeslogaUsuario returns while the navigation may
            // still be running.
            Shell.Current.Navigation.PopToRootAsync();
        }

        private async void OpenWishListPage_OnTapped(object sender, TappedEventArgs e)
        {
            try
            {

                // MeuPerfil uses the user's own PessoaId, and any other profile type uses
                // Pessoa2Id. For example, PerfilConjuge opens the partner's wishlist.
                var pessoaId = _viewModel.TipoPerfil == TipoPerfil.MeuPerfil ? App.GetUserContext().User.PessoaId : App.GetUserContext().User.Pessoa2Id;

                ShellNavigationQueryParameters parameters = new ShellNavigationQueryParameters
            {
                { "PessoaId", pessoaId }
            };

                // Errors from building the parameters or from navigating are sent to Sentry and do
                // not escape this async void handler.
                await Shell.Current.GoToAsync("wishlistPage", parameters);
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        private async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
        {
            string localFilePath;

            try
            {
                // On the partner's profile, tapping the photo does nothing.
                if (_viewModel.TipoPerfil == TipoPerfil.PerfilConjuge) return;

                // When the device cannot capture, the whole handler does nothing, so the album
                // option is offered only together with the camera.
                if (MediaPicker.Default.IsCaptureSupported)
                {
                    var action = await DisplayActionSheet(
                        "Alterar sua foto",
                        "Cancelar",
                        null,
                        "Camera",
                        "Selecionar do album");

                    // A null result covers a sheet that was dismissed without a choice.
                    if (action == null || action.Equals("Cancelar"))
                        return;

                    FileResult photo = null;

                    switch (action)
                    {
                        case "Camera":
                            photo = await MediaPicker.Default.CapturePhotoAsync();
                            break;

                        case "Selecionar do album":
                            photo = await MediaPicker.Default.PickPhotoAsync();
                            break;
                    }

                    if (photo != null)
                    {
                        // The file is written to the cache directory under the photo's own file
                        // name, and File.Create overwrites any earlier copy with the same name.
                        localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);
                        using (Stream sourceStream = await photo.OpenReadAsync())
                        using (FileStream localFileStream = File.Create(localFilePath))
                        {
                            await sourceStream.CopyToAsync(localFileStream);

                            await Task.Delay(1000);

                            // The crop is only queued on the main thread, so the using blocks end
                            // and the streams are disposed without waiting for it. Errors raised
                            // during the crop are caught by the inner catch, not the outer one.
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                try
                                {
                                    // The crop uses a 1:1 aspect ratio with an oval shape. The
                                    // resulting path is handed to the view model's update command.
                                    var path = await Plugin.Maui.ImageCropper.Cropper.Current.Crop(new CropSettings()
                                    {
                                        AspectRatioX = 1,
                                        AspectRatioY = 1,
                                        CropShape = CropSettings.CropShapeType.Oval,

                                    }, localFilePath);

                                    _viewModel.UpdatePhotoCommand.ExecuteAsync(path);
                                }
                                catch (Exception ex)
                                {
                                    SentrySdk.CaptureException(ex);
                                    await _toastService.ShowToastAsync("Aconteceu um erro ao tentar trocar sua foto. Tente novamente", CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                                }
                            });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The outer catch covers failures in the action sheet, the picker, the stream copy
                // and the scheduling. It shows the same toast as the inner catch.
                await _toastService.ShowToastAsync("Aconteceu um erro ao tentar trocar sua foto. Tente novamente", CommunityToolkit.Maui.Core.ToastDuration.Short, 14);
                SentrySdk.CaptureException(ex);
            }
        }
        private async void btnDeletarConta_OnClicked(System.Object sender, EventArgs e)
        {
            // Opens the account personal-data deletion page in a modal web view on top of the
            // current navigation stack.
            await Shell.Current.Navigation.PushModalAsync(new NavegadorWebView("https://account.example/Account/Manage/DeletePersonalData"));
        }
    }
}
