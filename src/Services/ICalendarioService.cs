/*
 * Gets, creates and removes calendar events for a couple, with the results wrapped in
 * BaseResponse.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Services.Interfaces;

namespace Melnolix.Services;

public interface ICalendarioService : IBaseService
{
    Task<BaseResponse<List<CalendarioItem>>> GetEventosCasal(string casalId);
    Task<BaseResponse<bool>> CriaNovoEvento(CalendarioItem model);
    Task RemoveItem(string calendarioId);
}
