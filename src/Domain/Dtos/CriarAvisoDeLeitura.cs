/*
 * Reports that a person read a content item and for how long; the type defaults to Artigo.
 */
namespace Melnolix.Domain.Dtos
{
    public class CriarAvisoDeLeitura
    {
        public string PessoaId { get; set; }
        public string ConteudoId { get; set; }
        public string TempoDeTela { get; set; }
        public string TipoConteudo { get; set; } = "Artigo";
    }
}
