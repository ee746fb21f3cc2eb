/*
 * Gives any entity type the same async reads, writes and counts over one SQLite file, melnolix.db3
 * in the app data folder. Each subclass instance opens its own connection to that path with
 * MauiProgram.Flags. Every member but GetAll returns the sqlite-net task untouched. GetAll blocks
 * the calling thread on Get and returns the list itself.
 */
using System.Linq.Expressions;
using SQLite;

namespace Melnolix.Db;

/// <summary>
/// Implementação comum de IBaseRepositorySqlite sobre o mesmo banco que MauiProgram cria.
/// </summary>
public abstract class RepositoryBase<T> : IBaseRepositorySqlite<T> where T : class, new()
{
    protected SQLiteAsyncConnection dbSqlite;

    protected RepositoryBase()
    {
        // Dates are written as ticks, so another connection to this file opened without this
        // setting would read those columns differently.
        dbSqlite = new SQLiteAsyncConnection(Path.Combine(FileSystem.AppDataDirectory, "melnolix.db3"), MauiProgram.Flags,
                 storeDateTimeAsTicks: true);
    }

    public List<T> GetAll() => Get().GetAwaiter().GetResult();

    public Task<List<T>> Get() => dbSqlite.Table<T>().ToListAsync();

    /// <summary>
    /// Looks the row up by primary key, and the task gives null when no row has that key.
    /// </summary>
    public Task<T> Get(int id) => dbSqlite.FindAsync<T>(id);

    /// <summary>
    /// Filters first, then sorts in ascending order. A null argument skips its step, so with both
    /// null this returns the whole table, as Get() does.
    /// </summary>
    public Task<List<T>> Get<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null)
    {
        var query = dbSqlite.Table<T>();
        if (predicate != null) query = query.Where(predicate);
        if (orderBy != null) query = query.OrderBy(orderBy);
        return query.ToListAsync();
    }

    /// <summary>
    /// No order key is given, so object only fills TValue, and rows come back in whatever order
    /// SQLite returns them.
    /// </summary>
    public Task<List<T>> Gets(Expression<Func<T, bool>> predicate = null) => Get<object>(predicate);

    public Task<T> Get(Expression<Func<T, bool>> predicate) => dbSqlite.FindAsync(predicate);

    public Task<T> FindOne(Expression<Func<T, bool>> predicate = null) =>
        predicate == null ? dbSqlite.Table<T>().FirstOrDefaultAsync() : dbSqlite.Table<T>().FirstOrDefaultAsync(predicate);

    public Task<int> Insert(T entity) => dbSqlite.InsertAsync(entity);

    public Task<int> InsertOrReplaceAsync(T entity) => dbSqlite.InsertOrReplaceAsync(entity);

    public Task<int> InsertAll(List<T> entities) => dbSqlite.InsertAllAsync(entities);

    public Task<int> UpdateAsync(T entity) => dbSqlite.UpdateAsync(entity);

    public Task<int> Delete(T entity) => dbSqlite.DeleteAsync(entity);

    /// <summary>
    /// Apaga todas as linhas da tabela deste repositório.
    /// </summary>
    public Task TruncateAllTables() => dbSqlite.DeleteAllAsync<T>();

    public Task<int> GetTotal() => dbSqlite.Table<T>().CountAsync();

    /// <summary>
    /// Linhas cuja chave primária já existe são ignoradas.
    /// </summary>
    public Task<int> InsertUniqueItems(List<T> entities) => dbSqlite.InsertAllAsync(entities, "OR IGNORE");
}
