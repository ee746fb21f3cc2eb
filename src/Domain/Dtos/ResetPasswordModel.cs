/*
 * Carries the email, reset token and new password for a reset.
 */
namespace Melnolix.Domain.Dtos;

public class ResetPasswordModel
{
    public string Email { get; set; }
    public string Token { get; set; }
    public string NewPassword { get; set; }
}
