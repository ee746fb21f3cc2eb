/*
 * Holds a user's id, username and email address.
 */
namespace Melnolix.Domain.Dtos;

public class UserInfo
{
    public string UserId { get; set; }
    public string Username { get; set; }
    public string Email { get; set; }
}
