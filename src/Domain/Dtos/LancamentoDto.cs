/*
 * Represents one saved amount toward a couple's goal and raises change notifications so bound
 * views update. Setting Valor also announces Pontos and TextoQuemPoupou, which derive from it. The
 * owning MetasDoCasal is assigned by that goal's Lancamentos setter and supplies ValorTotal for
 * the points. The name properties read the current couple from App.GetUserContext() on every get.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace Melnolix.Domain.Dtos
{
    public class LancamentoDto : INotifyPropertyChanged
    {
        private decimal valor;
        private MetasDoCasal metasDoCasal;

        public string Id { get; set; }
        public string MetasDoCasalId { get; set; }
        public string PessoaId { get; set; }
        public decimal Valor
        {
            get => valor;
            set
            {
                // Dependent notifications fire only when the value actually changed, because
                // SetProperty returns false for equal values.
                if (SetProperty(ref valor, value))
                {
                    OnPropertyChanged(nameof(Pontos));
                    OnPropertyChanged(nameof(TextoQuemPoupou)); // Notifique a propriedade derivada
                }
            }
        }
        public string Observacao { get; set; }
        public string UrlComprovante { get; set; }
        public DateTime DataCadastro { get; set; }
        public MetasDoCasal MetasDoCasal
        {
            get => metasDoCasal;
            set => SetProperty(ref metasDoCasal, value);
        }

        public decimal Pontos
        {
            get
            {
                if (MetasDoCasal == null) return 0M;
                // Scales the entry's share of the goal to 1000. For example, 250 of a 1000 goal
                // gives 250 points, and 50 of a 200 goal also gives 250. A ValorTotal of zero
                // throws DivideByZeroException.
                return (Valor / MetasDoCasal.ValorTotal) * 1000M;
            }
        }

        public string TextoQuemPoupou
        {
            get
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                if (PessoaId == App.GetUserContext().Casal.Pessoa1Id)
                {
                    // Valor is formatted with the current culture's currency format ("C"), not
                    // pt-BR; pt-BR only drives the title casing.
                    return $"{ti.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower())} poupou {Valor.ToString("C")}";
                }
                return $"{ti.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome.ToLower())} poupou {Valor.ToString("C")}";
            }
        }

        public string NomeDeQuemPoupou
        {
            get
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // Compares against the logged-in user's PessoaId, not Pessoa1Id: a match gives
                // Pessoa1's name, otherwise Pessoa2's.
                if (PessoaId == App.GetUserContext().User.PessoaId)
                {
                    return $"{ti.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower())}";
                }

                return $"{ti.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome.ToLower())}";
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the value and raises PropertyChanged for the calling property only when Equals
        /// says it differs. Returns whether it changed.
        /// </summary>
        private bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
