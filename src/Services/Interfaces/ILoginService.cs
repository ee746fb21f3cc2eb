/*
 * Covers the account lifecycle against the backend: logging in, refreshing tokens, confirming
 * email and resending the confirmation, reading and updating user info, loading the signed-in
 * user's profile, registering, and getting the list of leisure activities.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Services.Base;

namespace Melnolix.Services.Interfaces;

public interface ILoginService
{
    Task<BaseResponse<AuthResponse>> LoginAsync(LoginModel model);
    /// <summary>
    /// Takes a RefreshTokenModel and returns a new AuthResponse without asking the user for
    /// credentials again.
    /// </summary>
    Task<AuthResponse> RefreshTokenAsync(RefreshTokenModel model);
    Task<bool> ConfirmEmailAsync(string userId, string token);
    Task<bool> ResendConfirmationEmailAsync(ResendConfirmationEmailModel model);
    Task<UserInfo> GetUserInfoAsync();
    Task<BaseResponse<MeModel>> GetUserMe();
    Task<bool> UpdateUserInfoAsync(UserInfo model);
    /// <summary>
    /// Returns the raw ApiResponse instead of a BaseResponse.
    /// </summary>
    Task<ApiResponse> RegisterAsync(PessoaRegistro model);
    Task<string[]> GetAtividadesTempoLivre();
}
