/*
 * Holds a compliment from one person of the couple to the other, as a bindable object. Its display
 * properties read the current couple from App.GetUserContext() on every get. That context, its
 * Casal and both Pessoa objects must therefore be loaded before anything binds to them.
 */
using System;
using System.Globalization;

namespace Melnolix.Domain.Dtos
{
    public class Elogio : BindableObject
    {
        public string PessoaIdOrigem { get; set; }
        public string PessoaIdDestino { get; set; }
        public string CasalId { get; set; }
        public string Titulo { get; set; }
        public string Descricao { get; set; }
        public int Categoria { get; set; }
        public string Id { get; set; }
        public DateTime DataCadastro { get; set; }

        public string PessoaNome
        {
            get
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // Any origin other than Pessoa1Id, null included, resolves to Pessoa2's name. The
                // name is lowered first because ToTitleCase leaves all-caps words alone, so ANA
                // only becomes Ana this way.
                if (PessoaIdOrigem == App.GetUserContext().Casal.Pessoa1Id)
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower());
                }
                else
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome.ToLower());
                }
            }
        }

        public string UrlFotoPessoaOrigem
        {
            get
            {
                var idPessoa2 = App.GetUserContext().Casal.Pessoa2Id;

                // This matches against Pessoa2Id, so an unknown origin falls back to Pessoa1's
                // photo, the opposite of PessoaNome's fallback.
                if (PessoaIdOrigem == idPessoa2)
                {
                    return App.GetUserContext().Casal.Pessoa2.UrlFotoPerfil;
                }

                return App.GetUserContext().Casal.Pessoa1.UrlFotoPerfil;
            }
        }

        public string Pessoa2Nome
        {
            get
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // Returns the other partner: an origin equal to the user's Pessoa2Id gives
                // Pessoa1, and anything else gives Pessoa2. Names are not lowered here, so
                // all-caps names stay all-caps.
                if (App.GetUserContext().User.Pessoa2Id == PessoaIdOrigem)
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome);
                }
                else
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome);
                }
            }
        }
    }
}
