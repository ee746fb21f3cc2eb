/*
 * Maps a Vacilo record to SQLite columns and derives its display text and score from the current
 * couple and the expiry date. Resolvido is the only stored property that raises PropertyChanged.
 * The name, photo and permission properties read App.GetUserContext() on every get, so the couple
 * and both Pessoa objects must be loaded. Pontos rewards resolving a record and penalises letting
 * it expire unresolved.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SQLite;

namespace Melnolix.Domain.Dtos
{
    public partial class Vacilo : INotifyPropertyChanged
    {
        private bool _resolvido;

        [NotNull]
        [Column("pessoaIdOrigem")]
        public string PessoaIdOrigem { get; set; }
        [NotNull]
        [Column("pessoaIdDestino")]
        public string PessoaIdDestino { get; set; }
        public string CasalId { get; set; }
        [Obsolete("O titulo não é mais utilizado no projeto")]
        [Column("titulo")]
        public string Titulo { get; set; }
        [Column("descricaoVacilo")]
        public string DescricaoVacilo { get; set; }
        public bool Resolvido
        {
            get => _resolvido;
            set
            {
                // Notifies on every set, whether or not the value changed.
                _resolvido = value;
                OnPropertyChanged(nameof(Resolvido));
            }
        }
        [Column("comoMeSenti")]
        public int ComoMeSenti { get; set; }
        public DateTime DataExpiracaoVacilo { get; set; }
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public string Id { get; set; }
        [NotNull]
        [Column("dataCadastro")]
        public DateTime DataCadastro { get; set; }

        /// <summary>
        /// True once the expiry moment has passed in local time; a record that expired one hour ago
        /// counts as expired.
        /// </summary>
        public bool IsExpired => DataExpiracaoVacilo.Subtract(DateTime.Now).TotalDays < 0;

        public string PessoaNome
        {
            get
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // Any origin other than Pessoa1Id resolves to Pessoa2's name.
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

        /// <summary>
        /// Ignore keeps this computed URL out of the table. An origin equal to Pessoa2Id gives
        /// Pessoa2's photo, and anything else gives Pessoa1's.
        /// </summary>
        [Ignore]
        public string UrlFotoPessoaOrigem
        {
            get
            {
                var idPessoa2 = App.GetUserContext().Casal.Pessoa2Id;

                if (PessoaIdOrigem == idPessoa2)
                {
                    return App.GetUserContext().Casal.Pessoa2.UrlFotoPerfil;
                }

                return App.GetUserContext().Casal.Pessoa1.UrlFotoPerfil;
            }
        }

        public bool PodeResolverVacilo
        {
            get
            {
                var idPessoa2 = App.GetUserContext().Casal.Pessoa2Id;

                // True unless the origin is Pessoa2Id, so a record sent by Pessoa2 cannot be
                // resolved here, while a null origin still can.
                if (PessoaIdOrigem != idPessoa2)
                {
                    return true;
                }

                return false;
            }
        }

        public string TextoExpiracao
        {
            get
            {
                if (Resolvido)
                    return "Concluído";

                // Rounds the remaining days to a whole number as text. For example, 0.3 days left
                // gives "0", which shows Expira hoje before the expired check runs.
                if (DataExpiracaoVacilo.Subtract(DateTime.Now).TotalDays.ToString("0") == "0")
                    return $"Expira hoje";

                if (DataExpiracaoVacilo.Subtract(DateTime.Now).TotalDays < 0)
                    return "Expirado";

                // Rounded, so 2.6 days left reads Expira em 3 dias.
                return $"Expira em {DataExpiracaoVacilo.Subtract(DateTime.Now).TotalDays.ToString("0")} dias";
            }
        }

        public string Pessoa2Nome
        {
            get
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // Uses the user's Pessoa2Id: an origin equal to it gives Pessoa1's name, and
                // anything else gives Pessoa2's. Names are not lowered before title casing.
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

        public int TempoParaEnviarOPush { get; set; }

        public decimal Pontos
        {
            get
            {
                // An expired, unresolved record scores -150. A resolved one scores 20 whether or
                // not it expired, and an open, unexpired one scores 0.
                if (IsExpired && Resolvido == false)
                {
                    return -150;
                }
                else if (Resolvido)
                {
                    return 20;
                }
                return 0;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }


}
