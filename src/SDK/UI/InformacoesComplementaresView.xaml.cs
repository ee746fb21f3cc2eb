namespace Melnolix.SDK.UI;

/// <summary>
/// Data, linguagem do amor e atividades do perfil escolhido; herda o PerfilCasalViewModel da página.
/// </summary>
public partial class InformacoesComplementaresView : ContentView
{
    public InformacoesComplementaresView()
    {
        InitializeComponent();
    }
}
