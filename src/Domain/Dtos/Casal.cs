/*
 * Describes a couple stored in SQLite under Id, linking two people by id. The loaded Pessoa
 * objects are marked Ignore, so they are not columns.
 */
using Microsoft.Maui.Storage;
using SQLite;
using System;

namespace Melnolix.Domain.Dtos
{
    public class Casal
    {
        private const string UrlFotoCasalKey = "UrlFotoCasalKey";
        private string _urlFotoCasal;

        [Ignore]
        public Pessoa Pessoa1 { get; set; }

        [Ignore]
        public Pessoa Pessoa2 { get; set; }

        public string Pessoa1Id { get; set; }
        public string Pessoa2Id { get; set; }

        public string UrlFotoCasal
        {
            get
            {
                // An empty field falls back to one constant preference key, so every Casal
                // instance on the device reads the same stored photo URL.
                if (string.IsNullOrEmpty(_urlFotoCasal))
                {
                    _urlFotoCasal = Preferences.Default.Get(UrlFotoCasalKey, string.Empty);
                }
                return _urlFotoCasal;
            }
            set
            {
                // Skipping equal values avoids rewriting the preference on each repeated set.
                if (_urlFotoCasal != value)
                {
                    _urlFotoCasal = value;
                    Preferences.Default.Set(UrlFotoCasalKey, value);
                }
            }
        }

        public DateTime? DataInicioRelacionamento { get; set; }

        [PrimaryKey]
        public string Id { get; set; }

        public DateTime DataCadastro { get; set; }
    }
}
