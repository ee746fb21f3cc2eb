/*
 * Models a couple's savings goal and its entries, keeping bound views in step with totals derived
 * from those entries. The Lancamentos setter links each entry back to this goal, which lets each
 * LancamentoDto compute its points from ValorTotal. The totals then re-sum the entries on every
 * read. IsValid checks the fields in a fixed order and reports only the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Melnolix.Domain.Dtos;

public class MetasDoCasal : INotifyPropertyChanged
{
    private decimal valorTotal;
    private decimal valorPoupar;
    private List<LancamentoDto> lancamentos;

    public string Id { get; set; }
    public string CasalId { get; set; }
    public string Objetivo { get; set; }

    public decimal ValorTotal
    {
        get => valorTotal;
        set
        {
            // ValorRestante and PontosTotais are re-announced because both read ValorTotal. The
            // entries' own Pontos also read it, but their notifications are not raised here.
            if (SetProperty(ref valorTotal, value))
            {
                OnPropertyChanged(nameof(ValorRestante));
                OnPropertyChanged(nameof(PontosTotais));
            }
        }
    }

    public decimal ValorPoupar
    {
        get => valorPoupar;
        set
        {
            if (SetProperty(ref valorPoupar, value))
            {
                OnPropertyChanged(nameof(ValorRestante));
                OnPropertyChanged(nameof(PontosTotais));
            }
        }
    }

    public List<LancamentoDto> Lancamentos
    {
        get => lancamentos;
        set
        {
            // The list is replaced, not observed: adding or removing items later re-links nothing
            // and raises nothing. Setting null throws in the loop below.
            if (SetProperty(ref lancamentos, value))
            {
                foreach (var lancamento in lancamentos)
                {
                    lancamento.MetasDoCasal = this;
                }
                OnPropertyChanged(nameof(ValorPoupado));
                OnPropertyChanged(nameof(ValorRestante));
                OnPropertyChanged(nameof(PontosTotais));
            }
        }
    }

    public DateTime DataLimite { get; set; }
    public int DiasLembrete { get; set; }
    public DateTime DataCadastro { get; set; }
    public string PessoaId { get; set; }

    /// <summary>
    /// Null Lancamentos gives 0; entries of 100 and 150 give 250.
    /// </summary>
    public decimal ValorPoupado => Lancamentos?.Sum(l => l.Valor) ?? 0M;
    public decimal ValorRestante => ValorTotal - ValorPoupado;
    /// <summary>
    /// Sums each entry's Pontos. For example, 250 saved toward a 1000 goal totals 250 points.
    /// </summary>
    public decimal PontosTotais => Lancamentos?.Sum(l => l.Pontos) ?? 0M;
    /// <summary>
    /// Parte do ValorTotal já poupada, de 0 a 100: 250 poupados de 1000 dão 25.
    /// </summary>
    public int PercentualAtingido => ValorTotal > 0 ? (int)(ValorPoupado * 100 / ValorTotal) : 0;
    /// <summary>
    /// Image names chosen from PercentualAtingido; 100 or more counts as done.
    /// </summary>
    public string Emoji => PercentualAtingido >= 100 ? "img_meta_concluida" : "img_meta_em_andamento";

    public (bool IsValid, string Message) IsValid()
    {
        if (string.IsNullOrEmpty(CasalId))
            return (false, "CasalId não pode ser vazio.");

        if (string.IsNullOrEmpty(Objetivo))
            return (false, "Objetivo não pode ser vazio.");

        if (ValorTotal <= 0)
            return (false, "ValorTotal deve ser maior que zero.");

        // ValorPoupar must lie in (0, ValorTotal]. With ValorTotal 1000, a value of 1000 passes,
        // while 0 and 1001 fail.
        if (ValorPoupar <= 0 || ValorPoupar > ValorTotal)
            return (false, "ValorPoupar deve ser maior que zero e menor ou igual ao ValorTotal.");

        // Compared with local time, so a deadline earlier today, or exactly now, fails.
        if (DataLimite <= DateTime.Now)
            return (false, "DataLimite deve ser uma data futura.");

        if (DiasLembrete <= 0)
            return (false, "DiasLembrete deve ser maior que zero.");

        if (string.IsNullOrEmpty(PessoaId))
            return (false, "PessoaId não pode ser vazio.");

        return (true, "Todas as propriedades são válidas.");
    }

    public event PropertyChangedEventHandler PropertyChanged;

    private bool SetProperty<T>(ref T storage, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        if (Equals(storage, value))
        {
            return false;
        }

        storage = value;
        OnPropertyChanged(propertyName);
        return true;
    }

    protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
    {
        // Raised before the Lancamentos branch below, so listeners see the list change before its
        // derived totals. The recursive calls cannot loop, since no derived name equals
        // Lancamentos.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        // Se a propriedade que está sendo alterada for Lancamentos, então notifique as propriedades derivadas
        if (propertyName == nameof(Lancamentos))
        {
            OnPropertyChanged(nameof(ValorPoupado));
            OnPropertyChanged(nameof(ValorRestante));
            OnPropertyChanged(nameof(PontosTotais));
        }
    }
}
