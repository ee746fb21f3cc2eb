/*
 * Gets one person's wish list and creates or removes its items by id.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Services.Interfaces;
public interface IWishService : IBaseService
{
    Task<List<WishItem>> GetWishList(string pessoaId);
    Task<bool> CreateItemAsync(WishItem newItem);   
    Task<bool> RemoveItemAsync(string Id); 
}
