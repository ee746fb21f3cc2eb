using SQLite;
using System;
using System.Text.RegularExpressions;

namespace Melnolix.Domain.Dtos
{
    public class Pessoa
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string IdentityUserId { get; set; }
        public string UrlFotoPerfil { get; set; }
        public string Nome { get; set; }
        public string CodigoPareamento { get; set; }
        public DateTime DataNascimento { get; set; }
        public string Email { get; set; }
        public string Orientacao { get; set; }
        public string LinguagemDoAmorPrimaria { get; set; }
        public string CidadeEstado { get; set; }
        public string Bio { get; set; }
        public string Genero { get; set; }
        public string AtividadesTempoLivre { get; set; }
        /// <summary>
        /// Atenção! Atividades precisam ser separados por ; então Hoppscotch ou Musica;Cozinhar vai contar como 2! tenha isso em mente na hora de exibir a propriedade. 
        /// </summary>
        [Ignore]
        public string[] Atividades => AtividadesTempoLivre?.Split(";") ?? Array.Empty<string>();
    }

    public class PessoaRegistro : Pessoa
    {
        public string Senha { get; set; }
        public string ConfirmacaoDeSenha { get; set; }
        public string Celular { get; set; }

        /// <summary>
        /// Validates the argument, not this instance. Rules are checked in order and the first
        /// failure returns false.
        /// </summary>
        public bool ValidarRegistro(PessoaRegistro pessoaRegistro)
        {
            if (string.IsNullOrWhiteSpace(pessoaRegistro.Nome))
                return false;

            // Verifica se o email é válido.
            if (!IsValidEmail(pessoaRegistro.Email))
                return false;

            // Verifica se a senha não é vazia, tem mais que 6 caracteres e é igual a confirmação.
            if (string.IsNullOrWhiteSpace(pessoaRegistro.Senha) || pessoaRegistro.Senha.Length < 6)
                return false;

            if (pessoaRegistro.Senha != pessoaRegistro.ConfirmacaoDeSenha)
                return false;

            return true;
        }

        private bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email))
                return false;

            try
            {
                var regex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$", RegexOptions.IgnoreCase);
                return regex.IsMatch(email);
            }
            catch (RegexMatchTimeoutException)
            {
                return false;
            }
        }
    }
}
