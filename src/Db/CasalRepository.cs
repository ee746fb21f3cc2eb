/*
 * Keeps the current couple in a local SQLite table that is used as a single slot: saving writes a
 * row, reading takes the first row, and deleting clears the table.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Db;

public class CasalRepository : RepositoryBase<Casal>, ICasalRepository
{
    /// <summary>
    /// Wait blocks until the table exists, so the methods below never run against a missing table.
    /// </summary>
    public CasalRepository()
    {
        dbSqlite.CreateTableAsync<Casal>().Wait();
    }

    /// <summary>
    /// A row with the same primary key is replaced rather than duplicated.
    /// </summary>
    public async Task SaveLoggedCasalAsync(Casal user)
    {
        await dbSqlite.InsertOrReplaceAsync(user);
    }

    /// <summary>
    /// Returns null when nothing is saved. If several rows exist, which one comes first is not
    /// fixed.
    /// </summary>
    public async Task<Casal> GetLoggedCasalAsync()
    {
        return await dbSqlite.Table<Casal>().FirstOrDefaultAsync();
    }

    public async Task DeleteLoggedCasalAsync()
    {
        await dbSqlite.DeleteAllAsync<Casal>();

    }
}

public interface ICasalRepository : IBaseRepositorySqlite<Casal>
{
    Task SaveLoggedCasalAsync(Casal user);
    Task<Casal> GetLoggedCasalAsync();
    Task DeleteLoggedCasalAsync();

}
