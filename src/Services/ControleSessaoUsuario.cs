/*
 * Keeps the logged-in session in local repositories: the user, the couple, and the couple's two
 * people. Saving deletes from all three stores before writing. Reading reassembles the couple with
 * its people loaded by id. Session validity is judged only from the token issue time and lifetime
 * held by TokenService. The repositories are resolved from ServicesProvider in the constructor.
 */
using Melnolix.Db;
using Melnolix.Domain.Dtos;
using Melnolix.Provider;

namespace Melnolix.Services;

public class ControleSessaoUsuario : IControleSessaoUsuario
{
    private ICasalRepository CasalRepository { get; set; }
    private IUsuarioLogadoRepository LoggedUserRepo { get; set; }

    private readonly IPessoaRepository _pessoaRepository;

    public ControleSessaoUsuario()
    {
        LoggedUserRepo = ServicesProvider.GetService<IUsuarioLogadoRepository>();
        CasalRepository = ServicesProvider.GetService<ICasalRepository>();
        _pessoaRepository = ServicesProvider.GetService<IPessoaRepository>();
    }

    public async Task<MeModel> ObtemSessaoUsuarioAsync()
    {
        LoggedUser usuarioLogado = await LoggedUserRepo.GetLoggedUserAsync();
        // A MeModel is returned even when nothing is stored; User and Casal may then be null.
        Casal casalLogado = await CasalRepository.GetLoggedCasalAsync();

        if (casalLogado != null)
        {
            // The people are stored separately from the couple, so they are refilled from the
            // person repository by id.
            if (casalLogado != null) casalLogado.Pessoa1 = await _pessoaRepository.GetPessoaByIdAsync(casalLogado.Pessoa1Id);
            if (casalLogado != null) casalLogado.Pessoa2 = await _pessoaRepository.GetPessoaByIdAsync(casalLogado.Pessoa2Id);
        }
        return new MeModel
        {
            User = usuarioLogado,
            Casal = casalLogado
        };

    }

    public async Task SalvaSessaoAsync(LoggedUser usuario, Casal casal)
    {
        // DataHoraLogin uses local time, whereas the token timestamps are UTC.
        usuario.DataHoraLogin = DateTime.Now; //atualiza a data de login
        // Because deletion comes first, saving with a null casal leaves no couple or people from
        // the previous session.
        await LoggedUserRepo.DeleteLoggedUserAsync();
        await CasalRepository.DeleteLoggedCasalAsync();
        await _pessoaRepository.DeleteAllAsync();

        await LoggedUserRepo.SaveLoggedUserAsync(usuario);

        if (casal != null)
        {
            await CasalRepository.SaveLoggedCasalAsync(casal);
            // Pessoa1 is inserted whenever a couple is given, but Pessoa2 only when it is present.
            await _pessoaRepository.Insert(casal.Pessoa1);

            if (casal?.Pessoa2 != null)
            {
                await _pessoaRepository.Insert(casal.Pessoa2);
            }
        }
    }

    public async Task RemoveSessaoAsync()
    {
        await LoggedUserRepo.DeleteLoggedUserAsync();
        await CasalRepository.DeleteLoggedCasalAsync();
        await _pessoaRepository.DeleteAllAsync();
    }

    public Task RenovaSessaoAsync()
    {
        // Completes at once without touching storage.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Compares UTC now with the stored issue time (UTC) plus the token's lifetime; a missing
    /// issue time makes the comparison false.
    /// </summary>
    public async Task<bool> SessaoEstaValidaAsync()
    {
        var tokenService = ServicesProvider.GetService<TokenService>();
        // Example: issue time 10:00 with lifetime 3600 gives 11:00. A missing lifetime counts as
        // 0, so the session ends at the issue time itself.
        var tokenTimeout = (await tokenService.GetTokenIssueTimeAsync())?.AddSeconds(await tokenService.GetExpiresInAsync() ?? 0);
        var timeNow = DateTime.UtcNow;
        return timeNow <= tokenTimeout;
    }

    public async Task<bool> EstaConectadoComAlguem()
    {
        // Returns false without checking anything.
        return false;
    }
}
