/*
 * Code-behind for the screen that creates a slip-up, with the injected view model as binding
 * context. The feeling picker is filled with SentimentoVacilo names. Choosing one shows its
 * description and writes its number into NovoVacilo.ComoMeSenti. On arrival the picker is cleared
 * while that number is still 0. Time buttons across two stacks behave as one group where only the
 * tapped button is highlighted.
 */
using CommunityToolkit.Maui.Views;
using Melnolix.Domain.Enums;
using Melnolix.ViewModels;

namespace Melnolix.Pages;

public partial class CriarVaciloPage : ContentPage
{
    private readonly VacilosViewModel _viewModel;
    public CriarVaciloPage(VacilosViewModel viewModel)
    {
        InitializeComponent();

        _viewModel = viewModel;
        // The same view model instance serves as the XAML binding source, so bindings and handlers
        // share NovoVacilo.
        BindingContext = _viewModel = viewModel;

        ConfigurePicker();
    }

    protected override void OnNavigatedTo(NavigatedToEventArgs args)
    {
        base.OnNavigatedTo(args);
        // The page is a single instance: a new slip-up (no feeling yet) opens without the
        // previous one's feeling.
        if (_viewModel.NovoVacilo.ComoMeSenti == 0)
            sentimentoPicker.SelectedItem = null;
    }

    void ConfigurePicker()
    {
        var optsPicker = EnumExtensions.GetNames<SentimentoVacilo>();

        sentimentoPicker.ItemsSource = optsPicker;
        sentimentoPicker.SelectedItemChanged += SentimentoPicker_SelectedIndexChanged;
    }

    void SentimentoPicker_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (sentimentoPicker.SelectedItem is not null)
        {
            // The selected item is a name string from GetNames, mapped back to the enum so its
            // description and numeric value can be read.
            var sentimento = (SentimentoVacilo)EnumExtensions.GetNumericValueFromName<SentimentoVacilo>(sentimentoPicker.SelectedItem.ToString());

            lblDescricaoSentimento.Text = sentimento.GetDescription();

            _viewModel.NovoVacilo.ComoMeSenti = (int)sentimento;
        }
        else
        {
            // Reached when OnNavigatedTo clears the picker; ComoMeSenti keeps its current value.
            lblDescricaoSentimento.Text = "";
        }        
    }

    void btnSelecionarHora_OnClicked(object sender, EventArgs e)
    {
        var backgroundColorSelected = "#7D20A0";
        var backgroundColorUnselected = "#56166E";

        // Every child of both stacks is cast to Button and dimmed first, so only the tapped button
        // stays highlighted.
        foreach (var item in stkBotoes1.Children)
        {
            (item as Button).BackgroundColor = Color.FromArgb(backgroundColorUnselected);
        }

        foreach (var item in stkBotoes2.Children)
        {
            (item as Button).BackgroundColor = Color.FromArgb(backgroundColorUnselected);
        }

        HapticFeedback.Default.Perform(HapticFeedbackType.Click);

        (sender as Button).BackgroundColor = Color.FromArgb(backgroundColorSelected);
    }
}
