/*
 * Shows a fixed about-the-app text on a page. The constructor builds the layout first and then
 * hands one long string to StringHelpers.GetFormattedBody. It assigns the result to the label
 * lblQuemSomos as formatted text. The page holds no state, and the text is fixed at build time.
 */
namespace Melnolix.Pages;

public partial class QuemSomosPage : ContentPage
{
    public QuemSomosPage()
    {
        // This must run before the label is touched, because lblQuemSomos is created here from the
        // XAML layout and would still be null beforehand.
        InitializeComponent();
        // The string carries markup-like markers ("**" for bold, "###" for a heading, "- " for
        // list items, "\n\n" for breaks), which GetFormattedBody is given to interpret. Editing
        // the text without keeping these markers changes how it renders.
        lblQuemSomos.FormattedText = Melnolix.Misc.StringHelpers.GetFormattedBody("**Sessão de Boas vindas ao Melnolix**\n\nBem-vindos ao Melnolix, o aplicativo criado para fortalecer e enriquecer a relação entre casais! Aqui, você encontrará uma variedade de recursos e ferramentas pensadas especialmente para ajudar vocês a crescerem juntos e a manterem a chama do amor sempre acesa.\n\n### O que oferecemos:\n\n- **Artigos Inspiradores** Descubra textos escritos por especialistas em relacionamento, abordando temas diversos como comunicação, confiança, intimidade e muito mais. Encontre conselhos práticos e histórias inspiradoras para aplicar no seu dia a dia.\n\n- **Metas do Casal** Defina e acompanhe objetivos em conjunto, como economizar para uma viagem dos sonhos ou adotar um novo hobby. Acompanhe o progresso e comemore cada conquista juntos.\n\n- **Wishlist** Criem uma lista de desejos compartilhada, onde vocês podem adicionar experiências, presentes ou qualquer coisa que desejem realizar juntos. Planejem e realizem seus sonhos como casal.\n\n- **Fotos Juntos** Capturem e armazenem momentos especiais com um álbum de fotos exclusivo para vocês dois. Revivam as memórias e criem novas sempre que quiserem.\n\n- **Caixinha dos Vacilos** Um espaço para registrar os momentos em que pisou na bola. Usem essa ferramenta de forma leve e divertida para discutir e resolver pequenas questões, evitando que se tornem grandes problemas.\n\n- **Caixinha dos Elogios** Um espaço para registrar os elogios para seu amor.\n\nNosso objetivo é proporcionar uma experiência completa para que vocês possam fortalecer seu vínculo, resolver conflitos de maneira saudável e, acima de tudo, aproveitar a jornada do amor lado a lado. Explore todas as funcionalidades do Melnolix e descubra novas maneiras de celebrar e cultivar seu relacionamento.\n\nEstamos felizes em tê-los conosco e desejamos que o Melnolix se torne uma parte valiosa da história de vocês.\n\nCom carinho,\nEquipe Melnolix\n\nEste aplicativo foi pensado e criado pela empresa SolviVia.\n\nfale conosco: contato@app-casais.example\n");
    }
}
