/*
 * Defines the shared contract for SQLite repositories: reading, filtering, ordering, inserting,
 * updating, deleting and counting rows of one entity type. The class and new() constraints let the
 * SQLite mapper create instances.
 */
using System.Linq.Expressions;

namespace Melnolix.Db;

public interface IBaseRepositorySqlite<T> where T : class, new()
{
    List<T> GetAll();
    Task<List<T>> Get();
    Task<T> Get(int id);
    /// <summary>
    /// Both the filter and the ordering are optional. TValue is the type of the key used for
    /// sorting.
    /// </summary>
    Task<List<T>> Get<TValue>(Expression<Func<T, bool>> predicate = null, Expression<Func<T, TValue>> orderBy = null);
    Task<List<T>> Gets(Expression<Func<T, bool>> predicate = null);
    Task<T> Get(Expression<Func<T, bool>> predicate);
    Task<T> FindOne(Expression<Func<T, bool>> predicate = null);
    Task<int> Insert(T entity);
    Task<int> InsertOrReplaceAsync(T entity);
    Task<int> InsertAll(List<T> entities);
    Task<int> UpdateAsync(T entity);
    Task<int> Delete(T entity);
    Task TruncateAllTables();
    Task<int> GetTotal();
    /// <summary>
    /// Unlike InsertAll, this is meant for inserting only entities not already stored.
    /// </summary>
    Task<int> InsertUniqueItems(List<T> entities);
}
