namespace Melnolix.Pages;

/// <summary>
/// Uma opção do jogo do match; avisa a tela quando é marcada ou desmarcada.
/// </summary>
public partial class ItemSelectedModel : ObservableObject
{
    [ObservableProperty] private string texto;
    [ObservableProperty] private bool isSelected;
}
