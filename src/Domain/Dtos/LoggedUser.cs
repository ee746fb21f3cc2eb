/*
 * Defines the signed-in user row kept in SQLite under Id, a pairing of that user with their Casal,
 * and the token response returned by authentication.
 */
using SQLite;

namespace Melnolix.Domain.Dtos
{
    public class LoggedUser
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string casalId { get; set; }

        public string email { get; set; }
        public string PessoaId { get; set; }
        public string Pessoa2Id { get; set; }
        public bool emailConfirmed { get; set; }
        public bool phoneNumberConfirmed { get; set; }
        public string userName { get; set; }

        public DateTime DataHoraLogin { get; set; }
    }

    public class MeModel
    {
        public LoggedUser User { get; set; }
        public Casal Casal { get; set; }
    }


    public class AuthResponse : BaseApi
    {
        public string AccessToken { get; set; }
        public string RefreshToken { get; set; }
        public bool IsSuccess { get; set; }
        public int ExpiresIn { get; set; }

        public IEnumerable<string> Errors { get; set; }
    }

    /// <summary>
    /// Base for AuthResponse, so every token response also carries the fields Title, Detail and
    /// Status.
    /// </summary>
    public class BaseApi
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public string Status { get; set; }
    }
}
