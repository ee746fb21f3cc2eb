using Melnolix.Domain.Dtos;

namespace Melnolix.Services;

public interface IControleSessaoUsuario
{
    /// <summary>
    /// Recupera apenas os dados do usuário
    /// </summary>
    Task<MeModel> ObtemSessaoUsuarioAsync();

    /// <summary>
    /// Saves the user and the couple together as one session.
    /// </summary>
    Task SalvaSessaoAsync(LoggedUser usuario, Casal casal);
    Task RemoveSessaoAsync();
    Task RenovaSessaoAsync();

    Task<bool> SessaoEstaValidaAsync();

    Task<bool> EstaConectadoComAlguem();
}
