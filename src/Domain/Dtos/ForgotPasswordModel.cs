/*
 * Carries only the email address of a forgotten-password request.
 */
namespace Melnolix.Domain.Dtos;

public class ForgotPasswordModel
{
    public string Email { get; set; }
}
