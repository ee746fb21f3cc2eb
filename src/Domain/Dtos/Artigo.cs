/*
 * Holds an article's text, media links, tags and registration date as a bindable object for the
 * UI. Only the Titulo setter raises a property-change notification. The other setters just store
 * the value, so their later changes are not announced to bindings. IsNovo marks recent articles,
 * but only on iOS.
 */
using Microsoft.Maui.Devices;
using System;

namespace Melnolix.Domain.Dtos
{
    public class Artigo : BindableObject
    {
        private string _titulo;
        private string _autor;
        private string _thumbNail;
        private string _corpoArtigo;
        private string _urlImagem1;
        private string _urlImagem2;
        private string _urlVideo;
        private string _urlAbrir;
        private string _id;
        private string _urlAudio;
        private string _tags;
        /// <summary>
        /// IsNovo compares this against local DateTime.Now. DateTime comparison ignores Kind, so a
        /// UTC value is read as if it were local time.
        /// </summary>
        private DateTime _dataCadastro;
        public string Titulo
        {
            get => _titulo;
            set
            {
                _titulo = value;
                // Notifies bindings, so a title change shows in any view bound to it.
                OnPropertyChanged(nameof(Titulo));
            }
        }

        public string Autor
        {
            get => _autor;
            set
            {
                _autor = value;
            }
        }

        public string ThumbNail
        {
            get => _thumbNail;
            set
            {
                _thumbNail = value;
            }
        }

        public string CorpoArtigo
        {
            get => _corpoArtigo;
            set
            {
                _corpoArtigo = value;
            }
        }

        public string UrlImagem1
        {
            get => _urlImagem1;
            set
            {
                _urlImagem1 = value;
            }
        }

        public string UrlImagem2
        {
            get => _urlImagem2;
            set
            {
                _urlImagem2 = value;
            }
        }

        public string UrlVideo
        {
            get => _urlVideo;
            set
            {
                _urlVideo = value;
            }
        }

        public string UrlAbrir
        {
            get => _urlAbrir;
            set
            {
                _urlAbrir = value;
            }
        }

        public string Id
        {
            get => _id;
            set
            {
                _id = value;
            }
        }

        public string UrlAudio
        {
            get => _urlAudio;
            set
            {
                _urlAudio = value;
            }
        }

        public string Tags
        {
            get => _tags;
            set
            {
                _tags = value;
            }
        }

        public DateTime DataCadastro
        {
            get => _dataCadastro;
            set
            {
                _dataCadastro = value;
            }
        }

        /// <summary>
        /// True when the article was registered within the last five days of local time and the app
        /// runs on iOS. On any other platform it is always false. Example on iOS: registered 3 days
        /// ago gives true, and 6 days ago gives false.
        /// </summary>
        public bool IsNovo => DataCadastro >= DateTime.Now.AddDays(-5) && DeviceInfo.Platform == DevicePlatform.iOS;
    }
}
