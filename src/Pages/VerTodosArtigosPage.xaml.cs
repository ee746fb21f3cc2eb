/*
 * Shows a list of articles received through Shell navigation and lets the user swap it for a list
 * returned from the tag page. NavegandoDeVolta marks that the next TagsSelecionadas value comes
 * from that page. The first list applied is kept so the filter button can restore it.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using System;
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Melnolix.Domain.Enums;
using Color = Microsoft.Maui.Graphics.Color;

namespace Melnolix.Pages;
[QueryProperty(nameof(Artigos), "Artigos")]
[QueryProperty(nameof(TagsSelecionadas), nameof(TagsSelecionadas))]
public partial class VerTodosArtigosPage : ContentPage
{
    private List<Artigo> _tagsSelecionadas;


    private List<Artigo> _artigos;
    
    public bool NavegandoDeVolta { get; set; }

    private List<Artigo> ListaOriginalArtigos;
    public List<Artigo> Artigos
    {
        get => _artigos;
        set
        {
            if (_artigos != value)
            {
                // The value is applied one second later on the UI dispatcher, so reading Artigos
                // right after setting it still returns the old list.
                Dispatcher.DispatchDelayed(TimeSpan.FromSeconds(1),
                    () =>
                    {
                        // Only the first list ever applied becomes the unfiltered source; later
                        // filtered lists leave it unchanged.
                        if (ListaOriginalArtigos == null)
                        {
                            ListaOriginalArtigos = value;
                        }
                        
                        _artigos = value;
                        OnPropertyChanged(nameof(Artigos));
                    });
            }
        }
    }

    public List<Artigo> TagsSelecionadas
    {
        get => _tagsSelecionadas;
        set
        {
            // An empty or repeated selection, or one not coming back from the tag page, is stored
            // but leaves the shown list alone.
            if (_tagsSelecionadas != value && value != null && NavegandoDeVolta && value.Any())
            {
                btnFiltros.IsVisible = true;
                Artigos = value;
            }
            _tagsSelecionadas = value;
        }
    } 
    public VerTodosArtigosPage()
    {
        InitializeComponent();
    }

    private void NavegaArtigoSelecionado_OnTapped(object sender, TappedEventArgs e)
    {
        if (e.Parameter is Artigo artigo)
        {
            NavegandoDeVolta = false;
            HapticFeedback.Default.Perform(HapticFeedbackType.Click);

            Shell.Current.Navigation.PushAsync(new ArtigoDetalhePage(artigo));
        }
    }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        NavegandoDeVolta = true;
        HapticFeedback.Default.Perform(HapticFeedbackType.Click);

        await Shell.Current.GoToAsync(nameof(TagsArtigosPage));
    }

    private void BtnFiltros_OnClicked(object sender, EventArgs e)
    {
        NavegandoDeVolta = false;
        // With NavegandoDeVolta false, the setter only forgets the last selection, so picking it
        // again filters again.
        TagsSelecionadas = null;
        // This goes through the delayed setter, so the full list reappears after one second.
        Artigos = ListaOriginalArtigos;
        btnFiltros.IsVisible = false;
    }
}
