/*
 * Runs an onboarding popup built around a carousel. The constructor fills the carousel with four
 * fixed slides. The button advances one slide per tap and closes the popup once its caption reads
 * "Finalizar". The position-changed handler keeps that caption in step when the user swipes
 * instead.
 */
using Mopups.Services;

namespace Melnolix.Pages.Popups;

public partial class OnboardingPopUp
{
    public OnboardingPopUp()
    {
        InitializeComponent();

        var items = new List<OnBoardItem>()
        {
             new OnBoardItem()
             {
                 Titulo = "Bem-vindo(a) ao Melnolix ❤\uFE0F",
                 Texto = "Nossa missão é ajudar os casais a se comunicarem melhor e nutrirem suas relações de forma efetiva e prazerosa.\nEntenda mais como você pode usar todo o potencial do app para alcançar suas metas de casal e alinhar seus sentimentos e objetivos.",
                 Image = "terapeuta_onboarding"
             },

             new OnBoardItem()
             {
                 Titulo = "Caixinha do vacilo",
                 Texto = "Um estudo publicado no Journal of Personality indica que expressar raiva pode trazer alívio inicial, mas com o tempo, a percepção da situação pode mudar. Expresse o que sente e reflita depois.",
                 Image = "vacilos_onboarding"
             },
             new OnBoardItem()
             {
                 Titulo = "Caixinha do Elogio",
                 Texto = "Não basta só criticar né. Criamos a caixinha do elogio para que você possa expressar a gratidão para o seu amor e por algo incrivel que ele fez por você.",
                 Image = "elogios_onboarding"
             },
             new OnBoardItem()
             {
                 Titulo = "Metas do casal",
                 Texto = "Estabelecer metas financeiras é essencial para a harmonia de um casal. Objetivos conjuntos, como poupar para uma casa ou quitar dívidas, promovem a união e fortalecem a parceria, evitando conflitos futuros.",
                 Image = "metas_onboarding"
             },
         };

        // Both handlers read this list back from ItemsSource as List<OnBoardItem>, so the source
        // must stay a List of that type.
        CarouselView.ItemsSource = items;
    }

    private async void Button_OnClicked(object? sender, EventArgs e)
    {
        var items = CarouselView.ItemsSource as List<OnBoardItem>;
        // The caption itself serves as the state: it reads "Finalizar" on the last slide, so a tap
        // there closes the popup instead of advancing.
        if ((sender as Button).Text.Equals("Finalizar"))
        {
            await MopupService.Instance.PopAsync();
            return;
        }

        CarouselView.Position += 1;
        // With four slides, reaching position 3 switches the caption to "Finalizar".
        if (CarouselView.Position == items.Count() - 1)
        {
            btnProximo.Text = "Finalizar";
        }
    }

    private void CarouselView_OnPositionChanged(object sender, PositionChangedEventArgs e)
    {
        var items = CarouselView.ItemsSource as List<OnBoardItem>;

        // This handles swipes, including swiping back from the last slide, which restores
        // "Próximo".
        btnProximo.Text = CarouselView.Position == items.Count() - 1 ? "Finalizar" : "Próximo";
    }
}

/// <summary>
/// Holds one slide's title, body text and image name as set in the constructor.
/// </summary>
public class OnBoardItem
{
    public string Titulo { get; set; }
    public string Texto { get; set; }
    public string Image { get; set; }
}
