/*
 * Pairs an access token with its refresh token for a refresh request.
 */
namespace Melnolix.Domain.Dtos;

public class RefreshTokenModel
{
    public string Token { get; set; }
    public string RefreshToken { get; set; }
}
