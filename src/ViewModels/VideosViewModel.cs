/*
 * Supplies a fixed list of two videos built in the constructor. Nothing is fetched from a service,
 * and Refresh completes without changing anything, so the list stays as built for the life of the
 * view model.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Melnolix.Domain.Dtos;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Melnolix.ViewModels
{
    public partial class VideosViewModel : BaseViewModel
    {
        [ObservableProperty]
        private List<Video> videos;
        public VideosViewModel()
        {
            // The list is created before AddRange, so the generated property holds the same
            // instance that receives the items.
            Videos = new List<Video>();
            Videos.AddRange(new List<Video>
            {
                new Video
                {
                 Titulo = "Como enfrentar a desconfiança em uma relação",
                 Descricao = "Descubra estratégias eficazes para superar a desconfiança em um relacionamento, fortalecendo a comunicação, a empatia e a confiança mútua.",
                 Url = "https://media.example/videos/brigas_casal.mov",
                 Views = 420
                }
                ,
               new Video
                {
                 Titulo = "Desvendando o segredo da comunicação",
                 Descricao = "Explore técnicas essenciais para melhorar a comunicação, promovendo conexões mais profundas e entendimentos claros em seus relacionamentos.",
                 Url = "https://media.example/videos/segredo_comunicacao.mov",
                 Views = 990
                }
            });
           
        }

        /// <summary>
        /// The list is fixed, so there is nothing to reload.
        /// </summary>
        public override Task Refresh()
        {
            return Task.CompletedTask;
        }
    }
}
