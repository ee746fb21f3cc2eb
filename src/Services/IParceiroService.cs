/*
 * Gets the partner list, grouped into categories.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Services.Interfaces;

namespace Melnolix.Services;

public interface IParceiroService:IBaseService
{
    Task<List<Categoria>> GetParceirosAsync();
}
