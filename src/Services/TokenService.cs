/*
 * Persists the access token, refresh token, lifetime in seconds and issue time in the platform's
 * SecureStorage under four fixed keys. SaveTokensAsync stamps the issue time from the current UTC
 * clock. Each getter returns null when its value is missing or fails to parse, which AuthService
 * and ControleSessaoUsuario treat as no valid session.
 */
using Microsoft.Maui.Storage;
using System;

namespace Melnolix.Services;

public class TokenService
{
    private const string AccessTokenKey = "access_token";
    private const string RefreshTokenKey = "refresh_token";
    private const string ExpiresInKey = "expires_in";
    private const string TokenIssueTimeKey = "token_issue_time";

    public async Task SaveTokensAsync(string accessToken, string refreshToken, int expiresIn)
    {
        await SecureStorage.Default.SetAsync(AccessTokenKey, accessToken);
        await SecureStorage.Default.SetAsync(RefreshTokenKey, refreshToken);
        await SecureStorage.Default.SetAsync(ExpiresInKey, expiresIn.ToString());
        // The time is written in the current culture's default format and read back by
        // DateTime.TryParse under the same culture. The parsed value has Kind Unspecified, but its
        // clock reading is UTC.
        await SecureStorage.Default.SetAsync(TokenIssueTimeKey, DateTime.UtcNow.ToString());
    }

    public async Task<string> GetAccessTokenAsync()
    {
        return await SecureStorage.GetAsync(AccessTokenKey);
    }

    public async Task<string> GetRefreshTokenAsync()
    {
        return await SecureStorage.GetAsync(RefreshTokenKey);
    }

    public async Task<DateTime?> GetTokenIssueTimeAsync()
    {
        // A missing key gives null from SecureStorage, TryParse then fails, and the method returns
        // null.
        if (DateTime.TryParse(await SecureStorage.GetAsync(TokenIssueTimeKey), out var issueTime))
        {
            return issueTime;
        }
        return null;
    }

    public async Task<int?> GetExpiresInAsync()
    {
        if (int.TryParse(await SecureStorage.GetAsync(ExpiresInKey), out var expiresIn))
        {
            return expiresIn;
        }
        return null;
    }
}
