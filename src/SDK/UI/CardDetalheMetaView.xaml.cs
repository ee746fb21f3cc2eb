/*
 * A card view that raises a removal event carrying its bound LancamentoDto when its swipe item is
 * invoked.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.SDK.UI;

public partial class CardDetalheMetaView : ContentView
{
    public event EventHandler<LancamentoDto> OnRemoverClicked;

    public CardDetalheMetaView()
    {
        InitializeComponent();
    }
    
    private void SwipeItem_OnInvoked(object? sender, EventArgs e)
    {
        // The as cast yields null when the binding context isn't a LancamentoDto, so handlers may
        // receive null.
        var dto = this.BindingContext as LancamentoDto;
        OnRemoverClicked?.Invoke(this, dto);
    }


}
