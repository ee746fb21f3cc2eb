// Stand-in for the app's servers: the main REST API, the feedback API and the match hub in one
// ASP.NET Core app, with the routes, bodies and status codes the app uses (../shared/API.md).
using System.Text.Json;

namespace Melnolix.Api;

public static class Servidor
{
    public static WebApplication Criar(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        var dados = JsonSerializer.Deserialize<Dados>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "dados.json")),
            new JsonSerializerOptions(JsonSerializerDefaults.Web));
        builder.Services.AddSingleton(new Banco(dados));
        builder.Services.AddSingleton<Partidas>();
        builder.Services.AddSignalR();

        var app = builder.Build();
        var banco = app.Services.GetRequiredService<Banco>();

        MapeiaContas(app, banco);
        MapeiaConteudo(app, banco);
        var comToken = app.MapGroup("").AddEndpointFilter(async (contexto, proximo) =>
            Eu(contexto.HttpContext, banco) == null ? Results.Unauthorized() : await proximo(contexto));
        MapeiaCasal(comToken, banco);
        MapeiaMetas(comToken, banco);
        MapeiaVacilosEElogios(comToken, banco);
        MapeiaCalendarioEDesejos(app, comToken, banco);
        app.MapHub<MatchHub>("/matchHub");
        return app;
    }

    /// <summary>The account of the bearer token sent, if it is known and not expired.</summary>
    static Conta Eu(HttpContext contexto, Banco banco)
    {
        var cabecalho = contexto.Request.Headers.Authorization.ToString();
        var token = cabecalho.StartsWith("Bearer ") ? cabecalho["Bearer ".Length..].Trim() : null;
        return banco.Com(() => banco.ContaDoToken(token));
    }

    static IResult Tokens(Banco banco, Conta conta)
    {
        var (acesso, renovacao) = banco.EmiteTokens(conta);
        return Results.Ok(new { AccessToken = acesso, RefreshToken = renovacao, ExpiresIn = Banco.SegundosDoToken, IsSuccess = true, Status = "200" });
    }

    static void MapeiaContas(WebApplication app, Banco banco)
    {
        // Login, refresh and register ignore any Authorization header: the app may send a stale one.
        app.MapPost("/users/register", (PessoaRegistro registro) => banco.Com(() =>
        {
            if (string.IsNullOrWhiteSpace(registro.Email) || string.IsNullOrWhiteSpace(registro.Senha) || string.IsNullOrWhiteSpace(registro.Nome))
                return Results.Ok(new { Success = false, Message = "Nome, email e senha são obrigatórios." });
            if (banco.Contas.Any(c => c.Email.Equals(registro.Email.Trim(), StringComparison.OrdinalIgnoreCase)))
                return Results.Ok(new { Success = false, Message = "Já existe uma conta com este email." });

            var conta = new Conta { Id = Banco.NovoId(), Email = registro.Email.Trim(), Senha = registro.Senha, PessoaId = Banco.NovoId() };
            banco.Contas.Add(conta);
            banco.Pessoas.Add(new Pessoa
            {
                Id = conta.PessoaId,
                IdentityUserId = conta.Id,
                Nome = registro.Nome,
                Email = conta.Email,
                CodigoPareamento = banco.NovoCodigoPareamento(),
                DataNascimento = registro.DataNascimento,
                Genero = registro.Genero,
                Orientacao = registro.Orientacao,
                CidadeEstado = registro.CidadeEstado,
                LinguagemDoAmorPrimaria = registro.LinguagemDoAmorPrimaria,
                AtividadesTempoLivre = registro.AtividadesTempoLivre,
                Bio = registro.Bio
            });
            banco.Casais.Add(new Casal { Id = Banco.NovoId(), Pessoa1Id = conta.PessoaId, DataCadastro = DateTime.Now });
            return Results.Ok(new { Success = true, Message = "Conta criada.", Data = conta.PessoaId });
        }));

        // Bad credentials are a 400: a 401 would send the app into token renewal.
        app.MapPost("/auth/login", (LoginEntrada login) => banco.Com(() =>
        {
            var conta = banco.Contas.FirstOrDefault(c => c.Email.Equals(login.Email?.Trim(), StringComparison.OrdinalIgnoreCase) && c.Senha == login.Password);
            return conta == null ? Results.BadRequest(new { Title = "Email ou senha inválidos.", Status = "400" }) : Tokens(banco, conta);
        }));

        app.MapPost("/auth/refresh", (RenovacaoEntrada renovacao) => banco.Com(() =>
        {
            if (renovacao.RefreshToken == null || !banco.TokensDeRenovacao.TryGetValue(renovacao.RefreshToken, out var conta))
                return Results.BadRequest(new { Title = "Token de renovação inválido.", Status = "400" });
            return Tokens(banco, conta);
        }));

        app.MapGet("/users/me", (HttpContext contexto) =>
        {
            var conta = Eu(contexto, banco);
            return conta == null ? Results.Unauthorized() : Results.Ok(banco.Com(() => banco.Me(conta)));
        });

        app.MapGet("/api/AtividadesTempoLivre", () => banco.Dados.Atividades);
    }

    static void MapeiaConteudo(WebApplication app, Banco banco)
    {
        app.MapGet("/api/artigos", (HttpContext contexto) => Eu(contexto, banco) == null ? Results.Unauthorized() : Results.Ok(banco.Dados.Artigos));

        app.MapGet("/api/artigos/bygTag", (HttpContext contexto) => Eu(contexto, banco) == null ? Results.Unauthorized() : Results.Ok(
            banco.Dados.Artigos
                .SelectMany(a => (a.Tags ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(tag => (tag, a)))
                .GroupBy(t => t.tag)
                .Select(g => new { Tag = g.Key, QuantidadeArtigos = g.Count(), Artigos = g.Select(t => t.a).ToList() })));

        app.MapPost("/api/artigos/avisoDeLeitura", (HttpContext contexto, AvisoDeLeitura aviso) =>
        {
            if (Eu(contexto, banco) == null)
                return Results.Unauthorized();
            banco.Com(() => { banco.AvisosDeLeitura.Add(aviso); return 0; });
            return Results.Ok();
        });

        app.MapGet("/api/parceiros", () => banco.Dados.Categorias);

        // The feedback API: its own host in production, a camelCase body, no token.
        app.MapPost("/api/feedback", (Feedback feedback) =>
        {
            banco.Com(() => { banco.Feedbacks.Add(feedback); return 0; });
            Console.WriteLine($"FEEDBACK: {feedback.ContentId} útil={feedback.FoiUtil} {feedback.PessoaId}: {feedback.Descricao}");
            return Results.Ok();
        });

        app.MapGet("/fotos/{nome}", (string nome) =>
            banco.Com(() => banco.Fotos.TryGetValue(nome, out var foto) ? Results.File(foto, "image/jpeg") : Results.NotFound()));

        // Asked without a token by the app.
        app.MapGet("/casal/Ranking/{casalId}", (string casalId) => banco.Com(() =>
        {
            var (total, detalhes) = banco.Ranking(casalId);
            return Results.Ok(new { Success = true, Data = new { TotalPontos = total, Detalhes = detalhes } });
        }));
    }

    static void MapeiaCasal(RouteGroupBuilder comToken, Banco banco)
    {
        comToken.MapPost("/casal/conexao", (HttpContext contexto, ConexaoEntrada conexao) => banco.Com(() =>
        {
            var eu = banco.PessoaDa(Eu(contexto, banco));
            var parceiro = banco.Pessoas.FirstOrDefault(p => p.CodigoPareamento == conexao.CodigoPareamento);
            if (parceiro == null)
                return Results.NotFound(new { Message = "Código de pareamento não encontrado." });
            var meuCasal = banco.CasalDa(eu.Id);
            var casalDoParceiro = banco.CasalDa(parceiro.Id);
            if (parceiro.Id == eu.Id || meuCasal.Pessoa2Id != null || casalDoParceiro.Pessoa2Id != null)
                return Results.Conflict(new { Message = "Esta pessoa não está disponível para conexão." });

            // Both accounts share the partner's couple from now on.
            casalDoParceiro.Pessoa2Id = eu.Id;
            banco.Casais.Remove(meuCasal);
            return Results.Ok(new { Success = true, Message = "Casal conectado." });
        }));

        comToken.MapPost("/users/updatePhoto", (HttpContext contexto, FotoEntrada foto) =>
        {
            byte[] bytes;
            try { bytes = Convert.FromBase64String(foto.FotoBase64 ?? ""); }
            catch (FormatException) { return Results.BadRequest(new { Message = "Foto inválida." }); }
            var nome = Banco.NovoId() + ".jpg";
            var url = $"{contexto.Request.Scheme}://{contexto.Request.Host}/fotos/{nome}";
            return banco.Com(() =>
            {
                var eu = Eu(contexto, banco);
                if (foto.Destino == 3 && banco.Casais.FirstOrDefault(c => c.Id == foto.Id && (c.Pessoa1Id == eu.PessoaId || c.Pessoa2Id == eu.PessoaId)) is { } casal)
                    casal.UrlFotoCasal = url;
                else if (foto.Destino == 1 && foto.Id == eu.PessoaId)
                    banco.PessoaDa(eu).UrlFotoPerfil = url;
                else
                    return Results.BadRequest(new { Message = "Destino da foto inválido." });
                banco.Fotos[nome] = bytes;
                return Results.Ok(new { Success = true, Data = url });
            });
        });
    }

    /// <summary>The couple of the caller, which every record below must belong to.</summary>
    static Casal MeuCasal(HttpContext contexto, Banco banco) => banco.CasalDa(Eu(contexto, banco).PessoaId);

    static void MapeiaMetas(RouteGroupBuilder comToken, Banco banco)
    {
        comToken.MapGet("/api/metas/{casalId}", (HttpContext contexto, string casalId) => banco.Com(() =>
            MeuCasal(contexto, banco).Id != casalId ? Results.StatusCode(403) : Results.Ok(banco.Metas.Where(m => m.CasalId == casalId).ToList())));

        comToken.MapPost("/api/metas", (HttpContext contexto, Meta meta) => banco.Com(() =>
        {
            var casal = MeuCasal(contexto, banco);
            if (string.IsNullOrWhiteSpace(meta.Objetivo) || meta.ValorTotal <= 0)
                return Results.BadRequest(new { Message = "Objetivo e valor total são obrigatórios." });
            meta.Id = Banco.NovoId();
            meta.CasalId = casal.Id;
            meta.PessoaId = Eu(contexto, banco).PessoaId;
            meta.DataCadastro = DateTime.Now;
            meta.Lancamentos = new();
            banco.Metas.Add(meta);
            banco.RegistraNaTimeline(casal.Id, meta.PessoaId, "Meta", "Criou uma nova meta", meta.Objetivo);
            return Results.Ok(new { Success = true, Data = meta.Id });
        }));

        comToken.MapDelete("/api/metas/{id}", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Metas.RemoveAll(m => m.Id == id && m.CasalId == MeuCasal(contexto, banco).Id) == 0 ? Results.NotFound() : Results.Ok()));

        comToken.MapGet("/api/metas/{id}/reminders", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Metas.FirstOrDefault(m => m.Id == id && m.CasalId == MeuCasal(contexto, banco).Id) is { } meta ? Results.Ok(Banco.Lembretes(meta)) : Results.NotFound()));

        comToken.MapPost("/api/lancamento", (HttpContext contexto, Lancamento lancamento) => banco.Com(() =>
        {
            var casal = MeuCasal(contexto, banco);
            var meta = banco.Metas.FirstOrDefault(m => m.Id == lancamento.MetasDoCasalId && m.CasalId == casal.Id);
            if (meta == null || lancamento.Valor <= 0)
                return Results.BadRequest(new { Message = "Meta ou valor inválido." });
            lancamento.Id = Banco.NovoId();
            lancamento.PessoaId = Eu(contexto, banco).PessoaId;
            lancamento.DataCadastro = DateTime.Now;
            meta.Lancamentos.Add(lancamento);
            banco.RegistraNaTimeline(casal.Id, lancamento.PessoaId, "Lancamento", $"Poupou {lancamento.Valor:0.00} para a meta", meta.Objetivo);
            return Results.Ok(new { Success = true, Data = lancamento.Id });
        }));

        comToken.MapDelete("/api/lancamento/{id}", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Metas.Where(m => m.CasalId == MeuCasal(contexto, banco).Id).Sum(m => m.Lancamentos.RemoveAll(l => l.Id == id)) == 0 ? Results.NotFound() : Results.Ok()));
    }

    static void MapeiaVacilosEElogios(RouteGroupBuilder comToken, Banco banco)
    {
        comToken.MapGet("/api/vacilo/{casalId}", (HttpContext contexto, string casalId) => banco.Com(() =>
            MeuCasal(contexto, banco).Id != casalId ? Results.StatusCode(403) : Results.Ok(banco.Vacilos.Where(v => v.CasalId == casalId).ToList())));

        comToken.MapPost("/api/vacilo", (HttpContext contexto, Vacilo vacilo) => banco.Com(() =>
        {
            var casal = MeuCasal(contexto, banco);
            if (string.IsNullOrWhiteSpace(vacilo.Titulo) || string.IsNullOrWhiteSpace(vacilo.DescricaoVacilo) || casal.Pessoa2Id == null)
                return Results.BadRequest(new { Success = false, Message = "Título, descrição e um casal conectado são obrigatórios." });
            vacilo.Id = Banco.NovoId();
            vacilo.CasalId = casal.Id;
            vacilo.PessoaIdOrigem = Eu(contexto, banco).PessoaId;
            vacilo.PessoaIdDestino = Banco.ParceiroNo(casal, vacilo.PessoaIdOrigem);
            vacilo.Resolvido = false;
            vacilo.DataCadastro = DateTime.Now;
            vacilo.DataExpiracaoVacilo = vacilo.DataCadastro.AddDays(Banco.DiasParaExpirarVacilo);
            banco.Vacilos.Add(vacilo);
            banco.RegistraNaTimeline(casal.Id, vacilo.PessoaIdOrigem, "Vacilo", "Registrou um vacilo", vacilo.Titulo);
            return Results.Ok(new { Success = true, Message = "Vacilo registrado.", Data = vacilo.Id });
        }));

        comToken.MapDelete("/api/vacilo/{id}", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Vacilos.RemoveAll(v => v.Id == id && v.PessoaIdOrigem == Eu(contexto, banco).PessoaId) == 0 ? Results.NotFound() : Results.Ok()));

        comToken.MapGet("/api/vacilos/{id}/resolver", (HttpContext contexto, string id) => banco.Com(() =>
        {
            var vacilo = banco.Vacilos.FirstOrDefault(v => v.Id == id && v.CasalId == MeuCasal(contexto, banco).Id);
            if (vacilo == null)
                return Results.NotFound();
            vacilo.Resolvido = true;
            return Results.Ok(new { Success = true });
        }));

        comToken.MapGet("/api/vacilo/{id}/explique", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Vacilos.FirstOrDefault(v => v.Id == id && v.CasalId == MeuCasal(contexto, banco).Id) is { } vacilo
                ? Results.Ok(new { Success = true, Data = banco.Explica(vacilo) })
                : Results.Ok(new { Success = false, Message = "Vacilo não encontrado." })));

        comToken.MapGet("/api/elogio/{casalId}", (HttpContext contexto, string casalId) => banco.Com(() =>
            MeuCasal(contexto, banco).Id != casalId ? Results.StatusCode(403) : Results.Ok(banco.Elogios.Where(e => e.CasalId == casalId).ToList())));

        comToken.MapPost("/api/elogio", (HttpContext contexto, Elogio elogio) => banco.Com(() =>
        {
            var casal = MeuCasal(contexto, banco);
            if (string.IsNullOrWhiteSpace(elogio.Titulo) || string.IsNullOrWhiteSpace(elogio.Descricao) || casal.Pessoa2Id == null)
                return Results.BadRequest(new { Success = false, Message = "Título, descrição e um casal conectado são obrigatórios." });
            elogio.Id = Banco.NovoId();
            elogio.CasalId = casal.Id;
            elogio.PessoaIdOrigem = Eu(contexto, banco).PessoaId;
            elogio.PessoaIdDestino = Banco.ParceiroNo(casal, elogio.PessoaIdOrigem);
            elogio.DataCadastro = DateTime.Now;
            banco.Elogios.Add(elogio);
            banco.RegistraNaTimeline(casal.Id, elogio.PessoaIdOrigem, "Elogio", "Fez um elogio", elogio.Titulo);
            return Results.Ok(new { Success = true, Message = "Elogio registrado.", Data = elogio.Id });
        }));

        comToken.MapDelete("/api/elogio/{id}", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Elogios.RemoveAll(e => e.Id == id && e.CasalId == MeuCasal(contexto, banco).Id) == 0 ? Results.NotFound() : Results.Ok()));

        comToken.MapGet("/api/timeLine/{casalId}", (HttpContext contexto, string casalId) => banco.Com(() =>
            MeuCasal(contexto, banco).Id != casalId ? Results.StatusCode(403) : Results.Ok(banco.Timeline.Where(t => t.CasalId == casalId).ToList())));
    }

    static void MapeiaCalendarioEDesejos(WebApplication app, RouteGroupBuilder comToken, Banco banco)
    {
        comToken.MapGet("/Calendario/calendario/{casalId}", (HttpContext contexto, string casalId) => banco.Com(() =>
            MeuCasal(contexto, banco).Id != casalId ? Results.StatusCode(403) : Results.Ok(banco.Calendario.Where(c => c.CasalId == casalId).ToList())));

        comToken.MapPost("/Calendario/calendario", (HttpContext contexto, CalendarioItem item) => banco.Com(() =>
        {
            if (string.IsNullOrWhiteSpace(item.Titulo))
                return Results.BadRequest(new { Message = "Título obrigatório." });
            item.Id = Banco.NovoId();
            item.CasalId = MeuCasal(contexto, banco).Id;
            item.PessoaId = Eu(contexto, banco).PessoaId;
            banco.Calendario.Add(item);
            banco.RegistraNaTimeline(item.CasalId, item.PessoaId, "Calendario", "Salvou um lembrete no calendário", item.Titulo);
            return Results.Ok(new { Success = true, Data = item.Id });
        }));

        comToken.MapDelete("/Calendario/calendario/{id}", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Calendario.RemoveAll(c => c.Id == id && c.CasalId == MeuCasal(contexto, banco).Id) == 0 ? Results.NotFound() : Results.Ok()));

        // Asked without a token by the app: a wish list is visible to the partner.
        app.MapGet("/api/wish/{pessoaId}", (string pessoaId) => banco.Com(() => banco.Desejos.Where(d => d.PessoaId == pessoaId).ToList()));

        comToken.MapPost("/api/wish", (HttpContext contexto, WishItem item) => banco.Com(() =>
        {
            if (string.IsNullOrWhiteSpace(item.Descricao) || item.Link?.StartsWith("http", StringComparison.OrdinalIgnoreCase) != true)
                return Results.BadRequest(new { Message = "Nome e link são obrigatórios." });
            item.Id = Banco.NovoId();
            item.PessoaId = Eu(contexto, banco).PessoaId;
            banco.Desejos.Add(item);
            return Results.Ok(new { Success = true, Data = item.Id });
        }));

        comToken.MapDelete("/api/wish/{id}", (HttpContext contexto, string id) => banco.Com(() =>
            banco.Desejos.RemoveAll(d => d.Id == id && d.PessoaId == Eu(contexto, banco).PessoaId) == 0 ? Results.NotFound() : Results.Ok()));
    }
}

public record LoginEntrada(string Email, string Password);
public record RenovacaoEntrada(string Token, string RefreshToken);
public record ConexaoEntrada(string PessoaId, string CodigoPareamento);
public record FotoEntrada(string Id, string FotoBase64, int Destino);
