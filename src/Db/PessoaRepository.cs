/*
 * Reads and clears people stored in a local SQLite table. The constructor blocks until the table
 * is created, so the queries can rely on it existing.
 */
using Melnolix.Domain.Dtos;


namespace Melnolix.Db;


public class PessoaRepository : RepositoryBase<Pessoa>, IPessoaRepository
{
    public PessoaRepository()
    {
        dbSqlite.CreateTableAsync<Pessoa>().Wait();
    }

    /// <summary>
    /// The lambda is translated into a SQL WHERE clause on Id. The result is null when no row
    /// matches.
    /// </summary>
    public async Task<Pessoa> GetPessoaByIdAsync(string pessoaId)
    {
        return await dbSqlite.Table<Pessoa>().FirstOrDefaultAsync(a => a.Id == pessoaId);
    }

    public async Task DeleteAllAsync()
    {
        await dbSqlite.DeleteAllAsync<Pessoa>();
    }
}

public interface IPessoaRepository : IBaseRepositorySqlite<Pessoa>
{
	Task<Pessoa> GetPessoaByIdAsync(string pessoaId);
	Task DeleteAllAsync();

}
