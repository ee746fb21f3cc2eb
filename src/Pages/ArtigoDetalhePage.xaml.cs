using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Core.Views;
using CommunityToolkit.Maui.Views;
using Maui.Skeleton;
using Microsoft.Extensions.DependencyInjection;
using Melnolix.Domain.Dtos;
using Melnolix.Misc;
using Melnolix.SDK.UI;
using Melnolix.Services.Interfaces;
using Plugin.Maui.ImageCropper;
using SkiaSharp.Views.Maui.Controls;
using Sentry;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace Melnolix.Pages;

/// <summary>
/// Página que exibe os detalhes de um artigo, incluindo título, corpo, imagens e reprodução de áudio.
/// </summary>
public partial class ArtigoDetalhePage : ContentPage
{
    private Stopwatch _stopwatch;
    private bool _isRunning;
    private CancellationTokenSource cts;
    private bool isPlaying;
    private Artigo _artigo;

    public ArtigoDetalhePage(Artigo artigo)
    {        
        this.InitializeComponent();
        _stopwatch = new Stopwatch();

        try
        {
            _artigo = artigo;

            this.lblTitulo.Text = artigo.Titulo;
            this.lblCorpoArtigo.FormattedText = artigo.CorpoArtigo.GetFormattedBody();

            this.img1.Source = artigo.UrlImagem1;

            this.img2.Source = artigo.UrlImagem2;

            // Reading time is estimated from the body's plain text. For example, 301 words gives
            // ceil(301/150) = 3 minutes.
            this.lblDataAutor.Text = $"{artigo.DataCadastro.ToString("dd/MM/yyyy")} | Por: {artigo.Autor} | 🕚 {CalculateReadingTime(this.lblCorpoArtigo?.FormattedText.ToString())}min";

            this.media.Source = _artigo.UrlAudio;
            // The player is shown only when the article has an audio URL.
            this.media.IsVisible = string.IsNullOrEmpty(artigo.UrlAudio) == true ? false : true; 

            this.AvaliadorDeConteudoView.ContentId = _artigo.Id;
        }
        catch (Exception ex)
        {
            // Errors here are reported and the page is still shown with whatever fields were
            // already set.
            SentrySdk.CaptureException(ex);
        }                
    }

    /// <summary>
    /// Envia o aviso de leitura do artigo, informando o tempo de tela do usuário.
    /// </summary>
    public async Task EnviaAvisoDeLeitura()
    {
        try
        {
            // "-" stands in for the person id when there is no user context.
            await Provider.ServicesProvider.GetService<IArtigoService>().EnviaAvisoDeLeitura(new CriarAvisoDeLeitura{ PessoaId = App.GetUserContext()?.User.PessoaId ?? "-",
                                                                                                                       ConteudoId = _artigo.Id, 
                                                                                                                       TipoConteudo = "Artigo" , 
                                                                                                                       TempoDeTela =  FormatTime(this._stopwatch.Elapsed.TotalSeconds) ?? "" });
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    /// <summary>
    /// Formata o tempo total em segundos para o formato "mm:ss".
    /// </summary>
    private string FormatTime(double totalSeconds)
    {
        TimeSpan ts = TimeSpan.FromSeconds(totalSeconds);
        // Uses the whole minutes, hours included, and the Seconds part of the span. For example,
        // 75 seconds becomes "01:15" and 3675 seconds "61:15".
        return $"{(int)ts.TotalMinutes:D2}:{ts.Seconds:D2}";  // Formata para "00:00"
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        StartTimer();        
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        StopTimer();
        // Runs on a background task so leaving the page is not held up by the network call.
        // StopTimer runs first, so the reported time is already frozen.
        Task.Run(EnviaAvisoDeLeitura);

        try
        {
            media?.Stop();

            // A null source counts as already cancelled, so Cancel runs only on a live one.
            if (!(cts?.IsCancellationRequested ?? true))
            {
                cts.Cancel();
            }
        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }

    private void StartTimer()
    {
        // Stopwatch.Start resumes without resetting, so time adds up over every appearance of this
        // page instance.
        _stopwatch.Start();
        _isRunning = true;
    }

    private void StopTimer()
    {
        _stopwatch.Stop();
        _isRunning = false;
    }

    /// <summary>
    /// Calcula o tempo estimado de leitura do artigo em minutos, considerando 150 palavras por minuto.
    /// </summary>
    /// <param name="text">Texto do artigo</param>
    /// <returns>Tempo estimado de leitura</returns>
    public static int CalculateReadingTime(string text)
    {
        if (string.IsNullOrWhiteSpace(text))
            return 0;

        int wordCount = CountWords(text);
        // Rounds up, so any non-empty text counts as at least one minute. Blank text returns 0
        // before this point.
        return (int)Math.Ceiling(wordCount / 150.0);
    }

    private static int CountWords(string text)
    {
        // Runs of separators count once because empty entries are removed.
        return text.Split(new[] { ' ', '\r', '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries).Length;
    }

    private async void Button_OnClicked(object sender, EventArgs e)
    {
        try
        {
            if (isPlaying)
            {
                btnPlay.Text = "▶️ Ouvir";
                // Without an audio URL, playback was text-to-speech, so stopping means cancelling
                // the token.
                if (string.IsNullOrEmpty(_artigo.UrlAudio))
                {
                    if (!(cts?.IsCancellationRequested ?? true))
                    {
                        cts.Cancel();
                        isPlaying = false;
                    }
                }
                else
                {
                    media.Stop();
                    isPlaying = false;
                }
            }
            else
            {
                // A new source is made for each playback, because a cancelled source cannot be
                // reset.
                cts = new CancellationTokenSource();

                btnPlay.Text = "⏹️ Parar";
                isPlaying = true;

                if (string.IsNullOrEmpty(_artigo.UrlAudio))
                {
                    // This call does not return until speech ends or the token is cancelled, so
                    // the button stays in the stop state during speech and returns to play after.
                    await Microsoft.Maui.Media.TextToSpeech.Default.SpeakAsync(this.lblCorpoArtigo.FormattedText.ToString(), cancelToken: cts.Token);
                    btnPlay.Text = "▶️ Ouvir";
                    isPlaying = false;
                }
                else
                {
                    btnPlay.Text = "Carregando..";

                    media.Play();

                    btnPlay.Text = "⏹️ Parar";
                }
            }

        }
        catch (Exception ex)
        {
            SentrySdk.CaptureException(ex);
        }
    }
}
