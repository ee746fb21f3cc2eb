/*
 * Couple-related API calls: fetch a couple, link a person to a couple by pairing code, upload a
 * profile photo and read ranking points. Every failure is sent to Sentry and turned into a
 * fallback value instead of an exception: an empty Casal, false, or a zero-point RankingDto. The
 * two posts attach authorization on their own HttpRequestMessage and leave the client's default
 * headers alone. The two GETs send whatever defaults the client already holds.
 */
using Melnolix.Services.Interfaces;
using Melnolix.Domain.Dtos;
using System.Net.Http.Headers;
using Melnolix.Services.Base;

namespace Melnolix.Services;
public class CasalService : Base.BaseService, ICasalService
{
    public async Task<Casal> GetCasalById(string Id)
    {
        try
        {
            var httpResponse = await httpClient.GetAsync($"casal/{Id}");
            httpResponse.EnsureSuccessStatusCode();

            var content = await httpResponse.Content.ReadAsStringAsync();
            // A body of JSON null returns null, not the empty Casal fallback.
            return Newtonsoft.Json.JsonConvert.DeserializeObject<Casal>(content);
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
            return new Casal(); 
        }
    }
    public async Task<bool> CriaConexaoCasal(string pessoaId, string codigoPareamento)
    {
        try
        {
            var payload = new
            {
                PessoaId = App.GetUserContext().User.PessoaId,
                CodigoPareamento = codigoPareamento
            };
            var json = Newtonsoft.Json.JsonConvert.SerializeObject(payload);
            var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");

            var httpRequest = new HttpRequestMessage(HttpMethod.Post, $"casal/conexao");
            httpRequest.Headers.Authorization = GetAuthorization();
            httpRequest.Content = content;

            var httpResponse = await httpClient.SendAsync(httpRequest);
            // The body is read before the status check; a non-2xx status still throws and the
            // method returns false.
            var htmlContent = await httpResponse.Content.ReadAsStringAsync();
            httpResponse.EnsureSuccessStatusCode();

            return true;
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
            return false;
        }
    }
    public async Task<bool> AtualizaFotoPerfil(string id, string base64Foto, int destino)
    {
        try
        {
            var payload = new
            {
                Id = id,
                FotoBase64 = base64Foto,
                Destino = destino,
            };

            string json = Newtonsoft.Json.JsonConvert.SerializeObject(payload);
            var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");



            var httpRequest = new HttpRequestMessage(HttpMethod.Post, $"users/updatePhoto");
            // This request builds its bearer header from App.GetToken() instead of
            // GetAuthorization.
            httpRequest.Headers.Authorization = new AuthenticationHeaderValue("Bearer", App.GetToken());
            httpRequest.Content = content;

            var httpResponse = await httpClient.SendAsync(httpRequest);
            var htmlContent = await httpResponse.Content.ReadAsStringAsync();
            httpResponse.EnsureSuccessStatusCode();
            return true;
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
            return false;
        }
    }

    public async Task<RankingDto> GetPontos(string casalId)
    {
        try
        {
            var httpResponse = await httpClient.GetAsync($"casal/Ranking/{casalId}");
            httpResponse.EnsureSuccessStatusCode();

            var content = await httpResponse.Content.ReadAsStringAsync();
            // The ranking arrives wrapped: ApiResponse.Data is turned back into text and
            // deserialized a second time into RankingDto. A null Data throws and falls through to
            // the fallback.
            var apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ApiResponse>(content);

            return Newtonsoft.Json.JsonConvert.DeserializeObject<RankingDto>(apiResponse.Data.ToString());
        }
        catch (Exception ex)
        {
            Sentry.SentrySdk.CaptureException(ex);
            // Fallback value: zero points with "-" as the details.
            return new RankingDto()
            {
                TotalPontos = 0,
                Detalhes = "-"
            };
        }
    }
}
