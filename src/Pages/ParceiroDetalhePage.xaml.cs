/*
 * Shows a category's name and its partner list, then opens a partner's website when one is tapped.
 * Navigation sets CategoriaSelecionada through the query property, and its setter redraws the
 * label and list.
 */
using CommunityToolkit.Maui.Extensions;
using Melnolix.Domain.Dtos;
using System;

namespace Melnolix.Pages;

[QueryProperty(nameof(CategoriaSelecionada), nameof(CategoriaSelecionada))]
public partial class ParceiroDetalhePage : ContentPage
{
    public Categoria CategoriaSelecionada
    {
        get => _categoriaSelecionada;
        set
        {
            _categoriaSelecionada = value;
            OnPropertyChanged(nameof(CategoriaSelecionada));
            // The value must be non-null, because Refresh reads its Descricao and Parceiros.
            Refresh();
        }
    }

    private Categoria _categoriaSelecionada;

    public ParceiroDetalhePage()
    {
        InitializeComponent();
    }

    private void Refresh()
    {
        lblNomeCategoria.Text = CategoriaSelecionada.Descricao;

        // The list source is queued through the collection's dispatcher.
        collectionParceiros.Dispatcher.Dispatch(() =>
        {
            collectionParceiros.ItemsSource = CategoriaSelecionada.Parceiros;
        });
    }

    private async void OpenSiteParceiro_OnTapped(object sender, TappedEventArgs e)
    {
        // The tap parameter must be a Parceiro; any other value is ignored.
        if (e.Parameter is not Parceiro parceiro)
            return;

        await Browser.OpenAsync(parceiro.Website, BrowserLaunchMode.SystemPreferred);
    }
}
