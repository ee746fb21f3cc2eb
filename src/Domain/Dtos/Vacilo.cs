using SQLite;
using Melnolix.Domain.Enums;

namespace Melnolix.Domain.Dtos
{
    /// <summary>
    /// SQLite-net maps this class to the "Vacilo" table; the explicit Column names must keep
    /// matching the existing schema, so renaming a property is safe but renaming a column string
    /// breaks existing rows.
    /// </summary>
    [Table("Vacilo")]
    public class Vacilo
    {
        [PrimaryKey, AutoIncrement]
        [Column("id")]
        public int Id { get; set; }

        [NotNull]
        [Column("pessoaIdOrigem")]
        public int PessoaIdOrigem { get; set; }

        /// <summary>
        /// Ignored properties are not stored and stay null on rows read from the table until filled
        /// in by other code.
        /// </summary>
        [Ignore]
        public string? NomePessoaOrigem { get; set; }

        [Ignore]
        public string? UrlFotoPessoaOrigem { get; set; }

        [NotNull]
        [Column("pessoaIdDestino")]
        public int PessoaIdDestino { get; set; }

        [Ignore]
        public string? NomePessoaDestino { get; set; }

        [Ignore]
        public string? UrlFotoPessoaDestino { get; set; }
        
        [Obsolete("O titulo não é mais utilizado no projeto")]
        [Column("titulo")]
        public string? Titulo { get; set; }
        
        [Column("descricaoVacilo")]
        public string? DescricaoVacilo { get; set; }
        
        [Column("comoMeSenti")]
        public ComoMeSenti ComoMeSenti { get; set; }
        
        [NotNull]
        [Column("dataCadastro")]
        public DateTime DataCadastro { get; set; }
        
        [NotNull]
        [Column("vacilouResolveuResponsabilidadeFeminina")]
        public bool VacilouResolveuResponsabilidadeFeminina { get; set; }
    }
}
