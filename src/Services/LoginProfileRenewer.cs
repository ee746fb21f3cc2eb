/*
 * Renews the stored tokens by sending the current access and refresh tokens to the login service's
 * refresh endpoint and saving the pair it returns. Success requires a non-empty refresh token in
 * the result. Otherwise an info message with the returned status goes to Sentry and false is
 * returned.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Provider;
using Melnolix.Services.Interfaces;
using Sentry;
namespace Melnolix.Services;

public class LoginProfileRenewer : ILoginProfileRenewer
{
    private TokenService _tokenService;
    public async Task<bool> Renew()
    {
        _tokenService = ServicesProvider.GetService<TokenService>();

        var refreshToken = await _tokenService.GetRefreshTokenAsync();
        // Recupera o token atual
        var actualToken = await _tokenService.GetAccessTokenAsync();

        var model = new RefreshTokenModel() { 
            Token = actualToken,
            RefreshToken = await _tokenService.GetRefreshTokenAsync()
        };

        var loginService = ServicesProvider.GetService<ILoginService>();
        var refreshtokenCreated = await loginService.RefreshTokenAsync(model);

        // A null result from a failed post also lands on the false path, and the logged status is
        // then empty.
        if (!string.IsNullOrEmpty(refreshtokenCreated?.RefreshToken))
        {
            await _tokenService.SaveTokensAsync(refreshtokenCreated.AccessToken, refreshtokenCreated.RefreshToken, refreshtokenCreated.ExpiresIn);
            return true;
        }

        SentrySdk.CaptureMessage($"Erro ao tentar renovar o Token via Polly. {refreshtokenCreated?.Status}", SentryLevel.Info);
        return false;
    }
}
