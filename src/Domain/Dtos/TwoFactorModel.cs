/*
 * Carries a user id and whether two-factor authentication is enabled.
 */
namespace Melnolix.Domain.Dtos;

public class TwoFactorModel
{
    public string UserId { get; set; }
    public bool Enabled { get; set; }
}
