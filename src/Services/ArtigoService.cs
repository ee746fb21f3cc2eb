/*
 * Wraps three calls to the article endpoints using the httpClient, retryPolicy and
 * GetAuthorization inherited from BaseService. Each method clears the client's default headers and
 * sets a fresh Authorization header before sending. Each reports failure in its own way.
 * GetArtigos returns a BaseResponse with the status and a friendly message, GetByAssuntos returns
 * null, and EnviaAvisoDeLeitura returns false. Any exception is sent to Sentry before that
 * fallback is returned.
 */
using Melnolix.Domain.Dtos;
using Melnolix.Services.Base;
using Melnolix.Services.Interfaces;
using SentrySdk = Sentry.SentrySdk;

namespace Melnolix.Services;

public class ArtigoService : BaseService, IArtigoService
{
    public async Task<BaseResponse<List<Artigo>>> GetArtigos()
    {
        BaseResponse<List<Artigo>> response = new();

        try
        {
            // Clearing first drops any headers left on the client's defaults by an earlier call
            // before the new Authorization header is set.
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var httpResponse = await retryPolicy.ExecuteAsync(() =>
            {
                return httpClient.GetAsync("/api/artigos");
            });

            response.StatusCode = httpResponse.StatusCode;

            // On a non-2xx status the method returns early with Result left null and a message
            // derived from the status.
            if (!httpResponse.IsSuccessStatusCode)
            {
                // ToString() yields the enum name, for example "NotFound", which
                // GetFriendlyMessage parses back into the status.
                response.ErrorMessage = HttpStatusHandler.GetFriendlyMessage(httpResponse.StatusCode.ToString());
                return response;
            }

            var content = await httpResponse.Content.ReadAsStringAsync();
            response.Result = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Artigo>>(content);
        }
        catch (Exception ex)
        {
            // If the send itself throws, StatusCode is still 0, so the response's IsSuccess is
            // false.
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return response;
    }

	public async Task<List<TagArtigosResult>>? GetByAssuntos()
	{
        try {
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            // No retry policy is used here; a non-2xx status throws at EnsureSuccessStatusCode and
            // ends in the catch, which returns null.
            var response = await httpClient.GetAsync("/api/artigos/bygTag");

            response.EnsureSuccessStatusCode();

            var content = await response.Content.ReadAsStringAsync();
            
            return Newtonsoft.Json.JsonConvert.DeserializeObject<List<TagArtigosResult>>(content);
        }
        catch (Exception ex) {
            SentrySdk.CaptureException(ex);
            return null;
        }
	}

    /// <summary>
    /// Envia uma confirmação de leitura do artigo para o usuario.
    /// </summary>
    public async Task<bool> EnviaAvisoDeLeitura(CriarAvisoDeLeitura aviso)
	{
        BaseResponse<bool> response = new();

        try {
            httpClient.DefaultRequestHeaders.Clear();
            httpClient.DefaultRequestHeaders.Authorization = GetAuthorization();

            var jsonContent = new System.Net.Http.StringContent(
                Newtonsoft.Json.JsonConvert.SerializeObject(aviso),
                System.Text.Encoding.UTF8,
                "application/json"
            );

            var httpResponse = await retryPolicy.ExecuteAsync(() =>
            {
                return httpClient.PostAsync("/api/artigos/avisoDeLeitura", jsonContent);
            });


            response.StatusCode = httpResponse.StatusCode;

            // Only the success flag reaches the caller; any exception yields false.
            return httpResponse.IsSuccessStatusCode;
        }
        catch (Exception ex) {
            response.ErrorMessage = ex.Message;
            SentrySdk.CaptureException(ex);
        }

        return false;
	}
}
