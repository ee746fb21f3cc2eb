// Stand-in for the app's servers: everything they hold, in memory, and the rules they apply to it.
using System.Globalization;
using System.Security.Cryptography;

namespace Melnolix.Api;

public class Banco
{
    /// <summary>Access tokens live a day (ExpiresIn, in seconds); refresh tokens do not expire.</summary>
    public const int SegundosDoToken = 24 * 60 * 60;
    public const int DiasParaExpirarVacilo = 7;

    readonly object _trava = new();

    public Dados Dados { get; }
    public List<Conta> Contas { get; } = new();
    public List<Pessoa> Pessoas { get; } = new();
    public List<Casal> Casais { get; } = new();
    public List<Meta> Metas { get; } = new();
    public List<Vacilo> Vacilos { get; } = new();
    public List<Elogio> Elogios { get; } = new();
    public List<CalendarioItem> Calendario { get; } = new();
    public List<WishItem> Desejos { get; } = new();
    public List<TimelineItem> Timeline { get; } = new();
    public List<AvisoDeLeitura> AvisosDeLeitura { get; } = new();
    public List<Feedback> Feedbacks { get; } = new();
    public Dictionary<string, byte[]> Fotos { get; } = new();

    /// <summary>Access token → (account, expiry); refresh token → account.</summary>
    public Dictionary<string, (Conta Conta, DateTime Expira)> Tokens { get; } = new();
    public Dictionary<string, Conta> TokensDeRenovacao { get; } = new();

    public Banco(Dados dados) => Dados = dados;

    public T Com<T>(Func<T> acao)
    {
        lock (_trava) return acao();
    }

    public static string NovoId() => Guid.NewGuid().ToString("N");

    static string NovoToken() => Convert.ToHexString(RandomNumberGenerator.GetBytes(32));

    public Conta ContaDoToken(string token) =>
        token != null && Tokens.TryGetValue(token, out var t) && t.Expira > DateTime.Now ? t.Conta : null;

    public (string Acesso, string Renovacao) EmiteTokens(Conta conta)
    {
        var acesso = NovoToken();
        var renovacao = NovoToken();
        Tokens[acesso] = (conta, DateTime.Now.AddSeconds(SegundosDoToken));
        TokensDeRenovacao[renovacao] = conta;
        return (acesso, renovacao);
    }

    /// <summary>A unique pairing code of 6 digits, typed on the partner's PIN view.</summary>
    public string NovoCodigoPareamento()
    {
        string codigo;
        do codigo = RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
        while (Pessoas.Any(p => p.CodigoPareamento == codigo));
        return codigo;
    }

    public Pessoa PessoaDa(Conta conta) => Pessoas.First(p => p.Id == conta.PessoaId);

    public Casal CasalDa(string pessoaId) => Casais.FirstOrDefault(c => c.Pessoa1Id == pessoaId || c.Pessoa2Id == pessoaId);

    public static string ParceiroNo(Casal casal, string pessoaId) => casal.Pessoa1Id == pessoaId ? casal.Pessoa2Id : casal.Pessoa1Id;

    public Pessoa Pessoa(string id) => id == null ? null : Pessoas.FirstOrDefault(p => p.Id == id);

    /// <summary>users/me: the couple as this person sees it, with itself as Pessoa1.</summary>
    public object Me(Conta conta)
    {
        var casal = CasalDa(conta.PessoaId);
        var parceiroId = ParceiroNo(casal, conta.PessoaId);
        return new
        {
            User = new
            {
                conta.Id,
                casalId = casal.Id,
                email = conta.Email,
                conta.PessoaId,
                Pessoa2Id = parceiroId,
                emailConfirmed = true,
                phoneNumberConfirmed = false,
                userName = conta.Email
            },
            Casal = new
            {
                casal.Id,
                Pessoa1 = Pessoa(conta.PessoaId),
                Pessoa2 = Pessoa(parceiroId),
                Pessoa1Id = conta.PessoaId,
                Pessoa2Id = parceiroId,
                casal.UrlFotoCasal,
                casal.DataInicioRelacionamento,
                casal.DataCadastro
            }
        };
    }

    public void RegistraNaTimeline(string casalId, string pessoaId, string tipo, string atividade, string observacao)
    {
        var casal = Casais.First(c => c.Id == casalId);
        Timeline.Add(new TimelineItem
        {
            CasalId = casalId,
            PessoaId = pessoaId,
            PessoaIdDestino = ParceiroNo(casal, pessoaId),
            Type = tipo,
            Atividade = atividade,
            Observacao = observacao,
            DataCadastro = DateTime.Now
        });
    }

    /// <summary>The points the app shows for each record: Vacilo.Pontos and LancamentoDto.Pontos.</summary>
    public static decimal Pontos(Vacilo vacilo) =>
        vacilo.Resolvido ? 20 : vacilo.DataExpiracaoVacilo < DateTime.Now ? -150 : 0;

    public static decimal Pontos(Lancamento lancamento, Meta meta) =>
        meta.ValorTotal == 0 ? 0 : lancamento.Valor / meta.ValorTotal * 1000M;

    public (int Total, string Detalhes) Ranking(string casalId)
    {
        var vacilos = Vacilos.Where(v => v.CasalId == casalId).ToList();
        var resolvidos = vacilos.Count(v => v.Resolvido);
        var expirados = vacilos.Count(v => Pontos(v) < 0);
        var pontosLancamentos = Metas.Where(m => m.CasalId == casalId).SelectMany(m => m.Lancamentos.Select(l => Pontos(l, m))).Sum();
        var lancamentos = Metas.Where(m => m.CasalId == casalId).Sum(m => m.Lancamentos.Count);
        var total = (int)(vacilos.Sum(Pontos) + pontosLancamentos);
        return (total,
            $"Vacilos resolvidos: {resolvidos} (+{resolvidos * 20})\n" +
            $"Vacilos expirados: {expirados} (-{expirados * 150})\n" +
            $"Lançamentos nas metas: {lancamentos} (+{pontosLancamentos:0})");
    }

    /// <summary>
    /// One reminder every DiasLembrete days from the goal's creation up to its DataLimite, paid when
    /// a deposit was made in the days since the reminder before.
    /// </summary>
    public static List<Lembrete> Lembretes(Meta meta)
    {
        var lembretes = new List<Lembrete>();
        if (meta.DiasLembrete <= 0)
            return lembretes;
        for (var data = meta.DataCadastro.AddDays(meta.DiasLembrete); data <= meta.DataLimite; data = data.AddDays(meta.DiasLembrete))
        {
            var inicio = data.AddDays(-meta.DiasLembrete);
            var lancamento = meta.Lancamentos.FirstOrDefault(l => l.DataCadastro > inicio && l.DataCadastro <= data);
            lembretes.Add(new Lembrete
            {
                Date = data,
                Paid = lancamento != null,
                Lancamento = lancamento,
                Message = lancamento != null ? "Poupado" : $"Poupar {meta.ValorPoupar.ToString("C", new CultureInfo("pt-BR"))}"
            });
        }
        return lembretes;
    }

    /// <summary>
    /// Stands in for the AI that comments on a slip-up: the answer is made from the slip-up's own
    /// title, description and feeling.
    /// </summary>
    public string Explica(Vacilo vacilo)
    {
        var sentimento = vacilo.ComoMeSenti >= 1 && vacilo.ComoMeSenti <= Dados.Sentimentos.Count ? Dados.Sentimentos[vacilo.ComoMeSenti - 1] : null;
        var texto = $"Sobre \"{vacilo.Titulo}\": quem escreveu contou que \"{vacilo.DescricaoVacilo}\"";
        return sentimento == null
            ? texto + ". Conversem com calma sobre o que aconteceu."
            : texto + $" e se sentiu assim: {sentimento.Nome}.\n\n{sentimento.Conselho}";
    }
}
