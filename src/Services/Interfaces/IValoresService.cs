/*
 * Gets the full list of values, with no filter parameter.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Services.Interfaces;
public interface IValoresService : IBaseService
{
    Task<List<Valor>> GetValores();
}
