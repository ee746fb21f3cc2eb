/*
 * Loads articles and article topics through the injected service for display. The article list is
 * sorted newest first, and three articles are picked at random for the main page. Topics are
 * sorted by article count, descending. Until data arrives, the main-page list holds five items
 * with empty titles for a skeleton view, and IsBusy is set for the duration of each load.
 */
using Melnolix.Db;
using Melnolix.Domain.Dtos;
using Melnolix.Provider;
using Melnolix.Services.Interfaces;

namespace Melnolix.ViewModels
{
    public partial class ArtigosViewModel : BaseViewModel
    {
        readonly IArtigoService _artigoService;
        readonly IArtigosRepository _repository;

        [ObservableProperty] List<Artigo> artigos = new List<Artigo>();
        [ObservableProperty] List<Artigo> artigosMainPage = new List<Artigo>();
        [ObservableProperty] List<TagArtigosResult> assuntos;

        public ArtigosViewModel(IArtigoService service)
        {
            _artigoService = service;
            _repository = ServicesProvider.GetService<IArtigosRepository>();

            PrepareSkeleton();
        }

        [RelayCommand]
        public async Task LoadArtigos()
        {
            try
            {
                IsBusy = true;

                var artigos = await _artigoService.GetArtigos();

                // Sorting descending by DataCadastro puts the newest article first.
                Artigos = artigos.Result.OrderByDescending(a => a.DataCadastro).ToList();

                var random = new Random();
                // Ordering by a random key shuffles the list. Take(3) yields fewer items when
                // fewer exist, so 2 articles give 2. This replaces the skeleton list.
                ArtigosMainPage = Artigos.OrderBy(a => random.Next()).Take(3).ToList();

                IsBusy = false;
            }
            catch (Exception ex)
            {
                // A failed fetch is only reported to Sentry, and the page is no longer busy.
                SentrySdk.CaptureException(ex);
                IsBusy = false;
            }
        }

        [RelayCommand]
        private async Task LoadAssuntos()
        {
            try
            {
                // Clears whatever list the main page currently holds, including one set by
                // LoadArtigos, and refills it with five blank items.
                PrepareSkeleton();

                IsBusy = true;

                var tags = await _artigoService.GetByAssuntos();

                // Most-used topics come first. A failed fetch leaves Assuntos unchanged, which
                // means null until the first success.
                Assuntos = tags.OrderByDescending(a => a.QuantidadeArtigos).ToList();

                IsBusy = false;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                IsBusy = false;
            }
        }

        private void PrepareSkeleton()
        {
            // Clearing first keeps the count at exactly five, however often this runs.
            ArtigosMainPage.Clear();
            ArtigosMainPage.Add(new Artigo { Titulo = "" });
            ArtigosMainPage.Add(new Artigo { Titulo = "" });
            ArtigosMainPage.Add(new Artigo { Titulo = "" });
            ArtigosMainPage.Add(new Artigo { Titulo = "" });
            ArtigosMainPage.Add(new Artigo { Titulo = "" });
        }

        /// <summary>
        /// A refresh reruns only the article load; topics are not reloaded.
        /// </summary>
        [RelayCommand]
        public override async Task Refresh() => await LoadArtigos();
    }
}
