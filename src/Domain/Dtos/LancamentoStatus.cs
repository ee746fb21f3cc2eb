using CommunityToolkit.Mvvm.Messaging;

namespace Melnolix.Domain.Dtos;

/// <summary>
/// Mensagem que encapsula o status de um lançamento com informações de sucesso ou erro.
/// </summary>
public class LancamentoStatus
{
    /// <summary>
    /// Paid and Message describe the outcome for the single Lancamento on the given Date.
    /// </summary>
    public DateTime Date { get; set; }
    public bool Paid { get; set; }
    public LancamentoDto Lancamento { get; set; }
    public string Message { get; set; }
}
