/*
 * Holds one wish-list entry of a person: a description and a link.
 */
namespace Melnolix.Domain.Dtos;

public class WishItem
{
    public string Id { get; set; }
    public string PessoaId { get; set; }
    public string Descricao { get; set; }
    public string Link { get; set; }
}
