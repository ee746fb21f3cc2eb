// code-behind file giving access to controls

using Melnolix.Misc;

namespace Melnolix.Pages;

public partial class TermosDeUsoPage : ContentPage
{
    /// <summary>
    /// Terms text using "###" heading lines and "**...**" bold spans. Because it is a verbatim
    /// string, line breaks and blank lines reach the formatter exactly as typed. Any double quote
    /// added to the text would have to be written twice.
    /// </summary>
    private string TermosDeUso = @"### Termos de Uso

Ao acessar e utilizar nosso aplicativo, você concorda com todos os termos abaixo:

### Proteção de Dados

1. **Proteção de Dados:** Garantimos a proteção total contra vazamento dos dados dos casais usuários do nosso aplicativo. Todas as informações fornecidas são tratadas com o mais alto nível de segurança e confidencialidade.

2. **LGPD:** Estamos em conformidade com a Lei Geral de Proteção de Dados (LGPD), assegurando que os dados pessoais dos usuários sejam coletados, armazenados e utilizados de acordo com a legislação vigente.

### Análise de Dados

3. **Autorização para Análise de Dados:** Os casais autorizam a análise dos dados inputados no aplicativo com o objetivo de melhorar continuamente os nossos serviços e funcionalidades.

### Comunicação com Usuários

4. **Contato pela Equipe Técnica:** A equipe técnica do aplicativo pode entrar em contato com os casais para tirar dúvidas, entender problemas reportados ou solicitar feedback sobre o uso do aplicativo.

### Confidencialidade para Beta Testers

5. **Confidencialidade:** Os usuários participantes do programa beta tester se comprometem a não divulgar funcionalidades que estão sendo testadas e desenvolvidas para outros casais ou terceiros.

### Alterações no Aplicativo

6. **Alterações no Aplicativo:** Os desenvolvedores do aplicativo se reservam o direito de alterar funcionalidades e recursos do aplicativo a qualquer momento, sem aviso prévio.

### Processamento de Dados

7. **Processamento de Dados:** Todos os dados coletados através do aplicativo serão processados e analisados em nossos servidores, garantindo a segurança e integridade das informações.

Ao utilizar nosso aplicativo, você concorda com os termos acima e consente com o tratamento dos seus dados conforme descrito. Caso tenha dúvidas ou precise de mais informações, entre em contato com nossa equipe de suporte.";
    public TermosDeUsoPage()
    {
        // Must run before the next line, because lblTermosDeUso only exists once the XAML has been
        // loaded.
        InitializeComponent();
        
        // The label gets FormattedText built by StringHelpers.GetFormattedBody rather than plain
        // Text, so whatever styling that helper derives from the markup is shown. The text is set
        // once here and is never refreshed while the page lives.
        lblTermosDeUso.FormattedText = StringHelpers.GetFormattedBody(TermosDeUso);
    }
}
