/*
 * Carries the username, email and password of a new account.
 */
namespace Melnolix.Domain.Dtos;

public class RegisterModel
{
    public string Username { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
}
