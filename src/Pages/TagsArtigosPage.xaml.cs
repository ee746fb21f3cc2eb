/*
 * Binds the page to its injected view model, reloads subjects on every arrival, and on a tapped
 * tag result navigates back one level, handing over that result's articles under the key
 * TagsSelecionadas.
 */
using Microsoft.Maui.Controls;
using Melnolix.Domain.Dtos;
using Melnolix.ViewModels;

namespace Melnolix.Pages;

public partial class TagsArtigosPage
{
    private readonly ArtigosViewModel _artigosViewModel;

    public TagsArtigosPage(ArtigosViewModel artigosViewModel)
    {
        InitializeComponent();
        BindingContext = _artigosViewModel = artigosViewModel;
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        _artigosViewModel.LoadAssuntosCommand.Execute("");
    }
    
    private async void AbreArtigosPorTags_OnTapped(object sender, TappedEventArgs e)
    {
        // Taps without a TagArtigosResult parameter do nothing.
        if (e.Parameter is not TagArtigosResult tagArtigosPorAssunto) return;
        var query = new Dictionary<string, object>()
        {
            { "TagsSelecionadas", tagArtigosPorAssunto.Artigos}
        };
        // ".." pops back one page, animated, delivering the query to that page.
        await Shell.Current.GoToAsync("..", true, query);
    }
}
