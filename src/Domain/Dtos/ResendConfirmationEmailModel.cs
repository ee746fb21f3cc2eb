/*
 * Carries the email address to which a confirmation is resent.
 */
namespace Melnolix.Domain.Dtos;

public class ResendConfirmationEmailModel
{
    public string Email { get; set; }
}
