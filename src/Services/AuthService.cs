/*
 * Returns an access token that is still within its lifetime, renewing it through ILoginService
 * when it has expired. Stored values come from TokenService, and a successful renewal is saved
 * back through it with a toast shown. A null return means no usable token.
 */
using System;
using Melnolix.Provider;
using Melnolix.Services.Interfaces;
using Melnolix.Domain.Dtos;
namespace Melnolix.Services;

public class AuthService
{
    private readonly TokenService _tokenService;
    private readonly HttpClient _httpClient;
    public AuthService(TokenService tokenService)
    {
        _tokenService = tokenService;
    }
    public async Task<string> GetValidAccessTokenAsync()
    {
        var accessToken = await _tokenService.GetAccessTokenAsync();
        var refreshToken = await _tokenService.GetRefreshTokenAsync();
        var expiresIn = await _tokenService.GetExpiresInAsync();
        var issuedAt = await _tokenService.GetTokenIssueTimeAsync();


        // Any missing piece, including a lifetime or issue time that failed to parse, returns null
        // without trying a refresh.
        if (accessToken == null || refreshToken == null || !expiresIn.HasValue || !issuedAt.HasValue)
        {
            return null;
        }

        // Example: issued at 10:00:00 UTC with expiresIn 3600, the token expires at 11:00:00; at
        // exactly 11:00:00 the check is false and a refresh runs.
        var tokenExpiration = issuedAt.Value.AddSeconds(expiresIn.Value);
        if (tokenExpiration > DateTime.UtcNow)
        {
            return accessToken;
        }

        return await RefreshTokenAsync(refreshToken);
    }

    private async Task<string> RefreshTokenAsync(string refreshToken)
    {
        var apiService = ServicesProvider.GetService<ILoginService>();
        var toast = ServicesProvider.GetService<IToastService>();

        // The refresh request carries both the current access token and the refresh token.
        var currentToken = await _tokenService.GetAccessTokenAsync();

        var renewModel = new RefreshTokenModel
        {
            Token = currentToken,
            RefreshToken = refreshToken
        };

        var renewResult = await apiService.RefreshTokenAsync(renewModel);
        // A null result, which LoginService.PostAsync returns when the call throws, leaves the
        // stored tokens untouched and returns null.
        if (renewResult != null)
        {
            await toast.ShowToastAsync("Acesso renovado!");
            await _tokenService.SaveTokensAsync(
                renewResult.AccessToken,
                renewResult.RefreshToken,
                renewResult.ExpiresIn
            );
            return renewResult.AccessToken;
        }

        return null;
    }
}
