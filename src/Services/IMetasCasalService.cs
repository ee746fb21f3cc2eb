/*
 * Manages a couple's goals and the entries posted against them: listing goals by couple, creating
 * and removing goals, adding and removing entries, and reading a goal's entry statuses.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Services.Interfaces;

namespace Melnolix.Services;

public interface IMetasCasalService : IBaseService
{
    Task<BaseResponse<List<MetasDoCasal>>> GetByCasalId(string Id);
    Task<bool> CriaNovaMeta(MetasDoCasal meta);
    /// <summary>
    /// Posts an entry against an existing goal. The result shows whether it was accepted.
    /// </summary>
    Task<bool> CriaLancamentoMeta(LancamentoDto lancamento);
    Task<bool> RemoveMeta(string id);
    Task<List<LancamentoStatus>> GetDetalhesMeta(string Id);
    Task RemoveLancamento(string lancamentoId);
}
