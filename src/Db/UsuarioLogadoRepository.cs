/*
 * Holds the logged-in user in a local SQLite table used as one slot. Saving inserts or replaces
 * the row, reading takes the first row or null, and deleting empties the table.
 */
using Melnolix.Domain.Dtos;


namespace Melnolix.Db;

public class UsuarioLogadoRepository : RepositoryBase<LoggedUser>, IUsuarioLogadoRepository
{
    public UsuarioLogadoRepository()
    {
        // Blocks until the table exists, so later calls never hit a missing table.
        dbSqlite.CreateTableAsync<LoggedUser>().Wait();
    }

    public async Task SaveLoggedUserAsync(LoggedUser user)
    {
        await dbSqlite.InsertOrReplaceAsync(user);
    }

    /// <summary>
    /// Returns null when no user is saved, which callers can treat as logged out.
    /// </summary>
    public async Task<LoggedUser> GetLoggedUserAsync()
    {
        return await dbSqlite.Table<LoggedUser>().FirstOrDefaultAsync();
    }

    public async Task DeleteLoggedUserAsync()
    {
        await dbSqlite.DeleteAllAsync<LoggedUser>();
    }
}

public interface IUsuarioLogadoRepository : IBaseRepositorySqlite<LoggedUser>
{
    Task SaveLoggedUserAsync(LoggedUser user);
    Task<LoggedUser> GetLoggedUserAsync();
    Task DeleteLoggedUserAsync();

}
