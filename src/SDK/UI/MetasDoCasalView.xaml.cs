/*
 * Binds this view to a MetasDoCasalViewModel and turns taps into a haptic click followed by Shell
 * navigation: a tapped item goes to "detalheMetaPage" under the query key "MetaSelecionada", while
 * the other tap opens "metasPage".
 */
using Melnolix.Domain.Dtos;
using Melnolix.Provider;
using Melnolix.ViewModels;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui.Devices;
namespace Melnolix.SDK.UI;

public partial class MetasDoCasalView : ContentView
{
    private readonly MetasDoCasalViewModel _viewModel;
    
    /// <summary>
    /// Bindable so XAML can set or bind ShowHeader; it defaults to true and flows one way.
    /// </summary>
    public static readonly BindableProperty ShowHeaderProperty =
	    BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(MetasDoCasalView),
		    defaultValue: true,
		    defaultBindingMode: BindingMode.OneWay);
    
    public bool ShowHeader
    {
	    get => (bool)GetValue(ShowHeaderProperty);
	    set => SetValue(ShowHeaderProperty, value);
    }

    
    /// <summary>
    /// XAML needs this parameterless constructor; it resolves the view model from ServicesProvider.
    /// </summary>
    public MetasDoCasalView() : this(ServicesProvider.GetService<MetasDoCasalViewModel>())
		{
		}
	    
    public MetasDoCasalView(MetasDoCasalViewModel viewModel)
    {
	    InitializeComponent();
	    _viewModel = viewModel;
	    // Every binding in the view's markup resolves against this view model.
	    BindingContext = viewModel;
    }

    private async void TapGestureRecognizer_OnTapped(object? sender, TappedEventArgs e)
    {
	    // A parameter that is not a MetasDoCasal becomes null and is still sent as the query
	    // value.
	    MetasDoCasal meta = e.Parameter as MetasDoCasal;
	    
	    ShellNavigationQueryParameters parametros = new ShellNavigationQueryParameters
						{
							{ "MetaSelecionada", meta }
						};
	    
	    // Ação de toque no meta
	    HapticFeedback.Default.Perform(HapticFeedbackType.Click);
	    await Shell.Current.GoToAsync("detalheMetaPage", parametros);
    }

    private async void AbreTelaVerMetas_OnTapped(object? sender, TappedEventArgs e)
    {
	    HapticFeedback.Default.Perform(HapticFeedbackType.Click);

	    await Shell.Current.GoToAsync("metasPage");
    }
}
