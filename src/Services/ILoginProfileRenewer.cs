/*
 * Renews the login profile and returns whether the renewal succeeded.
 */
namespace Melnolix.Services;

public interface ILoginProfileRenewer
{
	Task<bool> Renew();

}
