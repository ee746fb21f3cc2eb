/*
 * Carries login credentials plus an optional two-factor code or recovery code.
 */
namespace Melnolix.Domain.Dtos;

public class LoginModel
{
    public string Email { get; set; }
    public string Password { get; set; }
    public string TwoFactorCode { get; set; }
    public string TwoFactorRecoveryCode { get; set; }
}
