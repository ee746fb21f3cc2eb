/*
 * Content view whose stkIndicadores layout takes its items from the binding context, updated each
 * time that context changes.
 */
using Melnolix.SDK.Converters;

namespace Melnolix.SDK.Controls;

public partial class IndicadoresBarraProgresso : ContentView
{
    public IndicadoresBarraProgresso()
    {
        InitializeComponent();
    }
 
    /// <summary>
    /// A binding context that is not an IEnumerable is passed on as null.
    /// </summary>
    protected override void OnBindingContextChanged()
    { base.OnBindingContextChanged(); BindableLayout.SetItemsSource(stkIndicadores, BindingContext as System.Collections.IEnumerable); }
}
