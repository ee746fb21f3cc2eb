/*
 * Looks up a couple by id, connects a person to a couple with a pairing code, updates profile
 * photos, and gets the couple's points ranking.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Services.Interfaces;
public interface ICasalService : IBaseService
{
    Task<Casal> GetCasalById(string Id);
    Task<bool> CriaConexaoCasal(string pessoaId, string codigoPareamento);
    /// <summary>
    /// The photo is sent as a base64 string.
    /// </summary>
    Task<bool> AtualizaFotoPerfil(string id, string base64Foto, int destino);
    Task<RankingDto> GetPontos(string casalId);
}
