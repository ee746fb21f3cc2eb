/*
 * Third sign-up step page: it binds to a CadastroViewModel, lets the user take or pick a photo,
 * copies it into the app cache and opens an oval 1:1 cropper whose result path is stored on the
 * view model. The continue button requires that path, while the skip button moves to step 4
 * without it. Genero and OrientacaoSexual each wrap a single name, and Estado and EstadosResponse
 * map a JSON list of states to objects.
 */
using Microsoft.Maui.Controls;
using System.Dynamic;
using Melnolix.ViewModels;
using Melnolix.Provider;
using Microsoft.Maui.Storage;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Media;
using Plugin.Maui.ImageCropper;
using SkiaSharp;
using System.IO;

namespace Melnolix.Pages.Cadastro
{
    public class Genero
    {
        public string Nome { get; set; }

        public Genero(string nome)
        {
            Nome = nome;
        }
    }

    // Classe para representar a orientação sexual
    public class OrientacaoSexual
    {
        public string Nome { get; set; }

        public OrientacaoSexual(string nome)
        {
            Nome = nome;
        }
    }

    /// <summary>
    /// Maps one state by the lowercase JSON keys; Cidades holds city names as plain strings.
    /// </summary>
    public class Estado
    {
        [JsonPropertyName("sigla")]
        public string Sigla { get; set; }

        [JsonPropertyName("nome")]
        public string Nome { get; set; }

        [JsonPropertyName("cidades")]
        public List<string> Cidades { get; set; }
    }

    public class EstadosResponse
    {
        [JsonPropertyName("estados")]
        public List<Estado> Estados { get; set; }
    }



    public partial class CadastroStep03Page : ContentPage
    {
        private CadastroViewModel vm;

        /// <summary>
        /// Resolves the view model from ServicesProvider and hands it to the other constructor.
        /// </summary>
        public CadastroStep03Page()
        : this(ServicesProvider
                .GetService<CadastroViewModel>())
        { }

        public CadastroStep03Page(CadastroViewModel cadastroView)
        {
            InitializeComponent();
            // Marks the view model as being on step 3 before it becomes the binding context.
            cadastroView.Step = 3;
            BindingContext = vm = cadastroView;

        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // FilePath is only set in this page by the cropper callback, so the user cannot
            // continue until a crop has finished.
            if (string.IsNullOrEmpty(vm.FilePath))
            {
                await DisplayAlert("Erro", "Selecione uma foto para continuar", "OK");
                return;
            }
            await Shell.Current.Navigation.PushAsync(new CadastroStep04Page());

        }

        private async void TapGestureRecognizer_Tapped(object sender, TappedEventArgs e)
        {
            // When capture is not supported the tap does nothing, including album selection.
            if (MediaPicker.Default.IsCaptureSupported)
            {
                string action = await DisplayActionSheet("Selecione", "Cancelar", null, "Camera", "Selecionar do album");
                FileResult photo = null;

                // Cancel or a dismissed sheet falls to default, leaving photo null so nothing is
                // copied.
                switch (action)
                {
                    case "Camera":
                        photo = await MediaPicker.Default.CapturePhotoAsync();
                        break;
                    case "Selecionar do album":
                        photo = await MediaPicker.Default.PickPhotoAsync();
                        break;
                    default:
                        break;
                }

                if(photo != null)
                {
                    // Caminho onde o arquivo será copiado localmente
                    string localFilePath = Path.Combine(FileSystem.CacheDirectory, photo.FileName);

                    // Copiar o arquivo para o armazenamento local
                    using (var sourceStream = await photo.OpenReadAsync())
                    {
                        // File.Create truncates an older cached file with the same name.
                        using (FileStream localFileStream = File.Create(localFilePath))
                        {
                            await sourceStream.CopyToAsync(localFileStream);
                            await Task.Delay(1000);
                            // The cropper is queued on the main thread and not awaited, so this
                            // handler returns before the crop result is stored.
                            MainThread.BeginInvokeOnMainThread(async () =>
                            {
                                var croppedImage = await Cropper.Current.Crop(new CropSettings() { AspectRatioX = 1, AspectRatioY = 1, CropShape = CropSettings.CropShapeType.Oval }, localFilePath);
                                vm.FilePath = croppedImage;
                                vm.IsImageChoosen = true;
                            });
                        }


                    }

                }
            }
        }

        private async void btnPular_OnClicked(object sender, EventArgs e)
        {
            // Skipping does not check FilePath, so step 4 can be reached without a photo.
            await Shell.Current.Navigation.PushAsync(new CadastroStep04Page());
        }
    }

}
