/*
 * Loads the couple's five most recently registered timeline entries into a bound collection,
 * setting IsBusy while the service call runs and clearing it on both success and failure.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Provider;
using Melnolix.Services.Interfaces;
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Sentry;

namespace Melnolix.ViewModels
{
    public partial class TimelineViewModel : BaseViewModel
    {
        private readonly ITimelineService _timelineService;

        [ObservableProperty]
        private ObservableCollection<TimelineItem> timelineItems;
       public TimelineViewModel()
        {
            _timelineService = ServicesProvider.GetService<ITimelineService>();

        }

        [RelayCommand]
        public override async Task Refresh()
        {
            try
            {
                var casal = App.GetUserContext().Casal;
                // Nothing is fetched when the couple has no id.
                if (casal.Id == null)
                    return;
                IsBusy = true;

                var timelineResponse = await _timelineService.GetAllTimelineByCasalId(casal.Id);
                // Entries are sorted by DataCadastro, newest first, and cut to five. The
                // collection is replaced rather than updated, so bindings receive a new instance.
                TimelineItems = new ObservableCollection<TimelineItem>(timelineResponse.OrderByDescending(item => item.DataCadastro).Take(5));

                IsBusy = false;
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
                // Cleared here as well, so a failed load does not leave the busy indicator on.
                IsBusy = false;
            }
        }
    }
}
