/*
 * Adds to the SQLite-mapped Vacilo record three display-only strings that have no table columns,
 * and one required boolean that is stored.
 */
using SQLite;
using Melnolix.Domain.Enums;

namespace Melnolix.Domain.Dtos
{
    [Table("Vacilo")]
    public partial class Vacilo
    {
        [Ignore]
        public string? NomePessoaOrigem { get; set; }

        [Ignore]
        public string? NomePessoaDestino { get; set; }

        [Ignore]
        public string? UrlFotoPessoaDestino { get; set; }
        
        /// <summary>
        /// The Column attribute fixes the stored name, so renaming this property leaves the table
        /// schema unchanged.
        /// </summary>
        [NotNull]
        [Column("vacilouResolveuResponsabilidadeFeminina")]
        public bool VacilouResolveuResponsabilidadeFeminina { get; set; }
    }
}
