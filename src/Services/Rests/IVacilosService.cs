/*
 * Manages a couple's slips and compliments: listing them by couple, creating and removing them,
 * marking a slip resolved, and asking for an explanation of a slip.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Services.Base;
using Melnolix.Services.Interfaces;

namespace Melnolix.Services.Rests;

public interface IVacilosService: IBaseService
{
    Task<BaseResponse<List<Vacilo>>> GetByCasalId(string casalId);
    Task RemoveVacilo(string vaciloId);
    Task<BaseResponse<ApiResponse>> CriaNovoVacilo(Vacilo vacilo);
    Task<bool> ResolveVacilo(string vaciloId);

    /// <summary>
    /// Returns a raw ApiResponse rather than a BaseResponse-wrapped result.
    /// </summary>
    Task<ApiResponse> ExpliqueVacilo(string vaciloId);
    Task<BaseResponse<List<Elogio>>> GetElogiosByCasalId(string casalId);
    Task RemoveElogio(string elogioId);
    Task<BaseResponse<ApiResponse>> CriaNovoElogio(Elogio elogio);
}
