/*
 * Shows partner categories from IParceiroService as a list capped at ten items, with a button to
 * open the full list. The parameterless constructor resolves the service and starts the fetch,
 * then builds the UI, binds to itself and fills the list with three blank items. A continuation
 * marshals the result to the main thread, stores it, shows the first ten and clears IsBusy.
 * Tapping opens ParceirosPage with every stored item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Maui.Skeleton.Animations;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Melnolix.Domain.Dtos;
using Melnolix.Pages;
using Melnolix.Provider;
using Melnolix.Services;
using Sentry;

namespace Melnolix.SDK.UI;

public partial class ParceirosView : ContentView
{
    /// <summary>
    /// Full fetched list. It stays null until the fetch completes.
    /// </summary>
    List<Categoria> parceiros;
    private IParceiroService _parceiroService;
    bool isBusy;

    public bool IsBusy
    {
        get => isBusy;
        set
        {
            isBusy = value;
            // BindingContext is this view, so bindings on IsBusy update.
            OnPropertyChanged(nameof(IsBusy));
        }
    }

    public ParceirosView(IParceiroService parceiroService)
    {
        _parceiroService = parceiroService;
        ReloadParceiros();
    }

    public async Task ReloadParceiros()
    {
        try
        {
           IsBusy = true;
           // The task is not awaited; OnParceirosLoaded runs as a continuation on a thread-pool thread, and
           // exceptions from the fetch surface there through result.Result, not in this catch.
           _parceiroService.GetParceirosAsync().ContinueWith(OnParceirosLoaded);
        } catch (Exception e)  { SentrySdk.CaptureException(e); }
    }

    private async Task OnParceirosLoaded(Task<List<Categoria>> result)
    {
        MainThread.InvokeOnMainThreadAsync(() =>
        {
            try
            {
                // If the fetch failed, reading Result throws an AggregateException, which the
                // catch below reports to Sentry.
                parceiros = result.Result;
                // For example, 25 items shows the first 10. A null result sets ItemsSource to
                // null.
                collectionParceiros.ItemsSource = result.Result?.Take(10);
                IsBusy = false;

                // When the result is null, the button keeps its current visibility.
                if(result.Result != null)
                    btnVerTodos.IsVisible = result.Result.Any();
            }
            catch (Exception e)
            {
                SentrySdk.CaptureException(e);
            }
        });
    }

    /// <summary>
    /// The chained constructor runs first, so the fetch starts before InitializeComponent.
    /// </summary>
    public ParceirosView() : this(ServicesProvider
        .GetService<IParceiroService>())
    {
        InitializeComponent();
        BindingContext = this;
        PrepareSkeleton();
    }

    async void TapGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
    {
        HapticFeedback.Default.Perform(HapticFeedbackType.Click);
        // Passes the complete list, not just the ten items shown.
        await Shell.Current.Navigation.PushAsync(new ParceirosPage(parceiros));
    }

    void PrepareSkeleton()
    {
        try
        {
            // Three blank placeholder rows fill the list until the real data replaces them.
            List<Categoria> list = new List<Categoria>
            {
                new Categoria(),
                new Categoria(),
                new Categoria()
            };
            collectionParceiros.ItemsSource = list;
        }
        catch (Exception e) { SentrySdk.CaptureException(e); }
    }
}
