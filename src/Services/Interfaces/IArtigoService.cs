/*
 * Gets the articles and the articles grouped by subject, and sends a notice that an article was
 * read.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Services.Interfaces;
public interface IArtigoService : IBaseService
{
    Task<BaseResponse<List<Artigo>>> GetArtigos();
    Task<List<TagArtigosResult>> GetByAssuntos();
    Task<bool> EnviaAvisoDeLeitura(CriarAvisoDeLeitura aviso);
}
