// Stand-in for the app's servers: the records they keep, with the field names the app sends and
// reads (../shared/API.md §3).
namespace Melnolix.Api;

public class Conta
{
    public string Id { get; set; }
    public string Email { get; set; }
    public string Senha { get; set; }
    public string PessoaId { get; set; }
}

public class Pessoa
{
    public string Id { get; set; }
    public string IdentityUserId { get; set; }
    public string UrlFotoPerfil { get; set; }
    public string Nome { get; set; }
    public string CodigoPareamento { get; set; }
    public DateTime DataNascimento { get; set; }
    public string Email { get; set; }
    public string Orientacao { get; set; }
    public string LinguagemDoAmorPrimaria { get; set; }
    public string CidadeEstado { get; set; }
    public string Bio { get; set; }
    public string Genero { get; set; }
    public string AtividadesTempoLivre { get; set; }
}

public class PessoaRegistro : Pessoa
{
    public string Senha { get; set; }
    public string ConfirmacaoDeSenha { get; set; }
}

public class Casal
{
    public string Id { get; set; }
    public string Pessoa1Id { get; set; }
    public string Pessoa2Id { get; set; }
    public string UrlFotoCasal { get; set; }
    public DateTime? DataInicioRelacionamento { get; set; }
    public DateTime DataCadastro { get; set; }
}

public class Meta
{
    public string Id { get; set; }
    public string CasalId { get; set; }
    public string Objetivo { get; set; }
    public string PessoaId { get; set; }
    public decimal ValorTotal { get; set; }
    public decimal ValorPoupar { get; set; }
    public DateTime DataLimite { get; set; }
    public int DiasLembrete { get; set; }
    public DateTime DataCadastro { get; set; }
    public List<Lancamento> Lancamentos { get; set; } = new();
}

public class Lancamento
{
    public string Id { get; set; }
    public string MetasDoCasalId { get; set; }
    public string PessoaId { get; set; }
    public string Observacao { get; set; }
    public string UrlComprovante { get; set; }
    public decimal Valor { get; set; }
    public DateTime DataCadastro { get; set; }
}

public class Lembrete
{
    public DateTime Date { get; set; }
    public bool Paid { get; set; }
    public Lancamento Lancamento { get; set; }
    public string Message { get; set; }
}

public class Vacilo
{
    public string Id { get; set; }
    public string PessoaIdOrigem { get; set; }
    public string PessoaIdDestino { get; set; }
    public string CasalId { get; set; }
    public string Titulo { get; set; }
    public string DescricaoVacilo { get; set; }
    public bool Resolvido { get; set; }
    public int ComoMeSenti { get; set; }
    public DateTime DataExpiracaoVacilo { get; set; }
    public DateTime DataCadastro { get; set; }
    public int TempoParaEnviarOPush { get; set; }
}

public class Elogio
{
    public string Id { get; set; }
    public string PessoaIdOrigem { get; set; }
    public string PessoaIdDestino { get; set; }
    public string CasalId { get; set; }
    public string Titulo { get; set; }
    public string Descricao { get; set; }
    public int Categoria { get; set; }
    public DateTime DataCadastro { get; set; }
}

public class CalendarioItem
{
    public string Id { get; set; }
    public DateTime DataDoEvento { get; set; }
    public string UrlLembranca { get; set; }
    public string PessoaId { get; set; }
    public string CasalId { get; set; }
    public string Titulo { get; set; }
}

public class WishItem
{
    public string Id { get; set; }
    public string PessoaId { get; set; }
    public string Descricao { get; set; }
    public string Link { get; set; }
}

public class TimelineItem
{
    public string CasalId { get; set; }
    public string PessoaId { get; set; }
    public string PessoaIdDestino { get; set; }
    public string Atividade { get; set; }
    public string Observacao { get; set; }
    public string UrlAnexo { get; set; }
    public string Type { get; set; }
    public DateTime DataCadastro { get; set; }
}

public class Artigo
{
    public string Id { get; set; }
    public string Titulo { get; set; }
    public string Autor { get; set; }
    public string ThumbNail { get; set; }
    public string CorpoArtigo { get; set; }
    public string UrlImagem1 { get; set; }
    public string UrlImagem2 { get; set; }
    public string UrlAudio { get; set; }
    public string Tags { get; set; }
    public DateTime DataCadastro { get; set; }
}

public class Parceiro
{
    public string Id { get; set; }
    public string CategoriaParceiroId { get; set; }
    public string Titulo { get; set; }
    public string Descricao { get; set; }
    public string UrlCapa { get; set; }
    public string Website { get; set; }
}

public class Categoria
{
    public string Id { get; set; }
    public string Descricao { get; set; }
    public string FotoCapa { get; set; }
    public bool Ativa { get; set; }
    public List<Parceiro> Parceiros { get; set; } = new();
}

public class AvisoDeLeitura
{
    public string PessoaId { get; set; }
    public string ConteudoId { get; set; }
    public string TempoDeTela { get; set; }
    public string TipoConteudo { get; set; }
}

public class Feedback
{
    public string ContentId { get; set; }
    public bool FoiUtil { get; set; }
    public string Descricao { get; set; }
    public string PessoaId { get; set; }
}

public class Sentimento
{
    public string Nome { get; set; }
    public string Conselho { get; set; }
}

/// <summary>The seed content read from dados.json.</summary>
public class Dados
{
    public List<string> Atividades { get; set; } = new();
    public List<Artigo> Artigos { get; set; } = new();
    public List<Categoria> Categorias { get; set; } = new();
    public List<string> OpcoesJogo { get; set; } = new();
    public List<Sentimento> Sentimentos { get; set; } = new();
}
