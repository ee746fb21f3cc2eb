/*
 * Stores articles in a local SQLite table and reads them back two ways: a light list query for
 * cards, and a full row looked up by Id.
 */
using Melnolix.Domain.Dtos;

namespace Melnolix.Db;
public class ArtigosRepository : RepositoryBase<Artigo>, IArtigosRepository
{
    public ArtigosRepository()
    {
        dbSqlite.CreateTableAsync<Artigo>();
    }

    /// <summary>
    /// Only Id, ThumbNail and Titulo are selected, so every other property on the returned articles
    /// keeps its default value.
    /// </summary>
    public async Task<List<Artigo>> GetCards()
    {
        return await dbSqlite.QueryAsync<Artigo>("Select Id,ThumbNail, Titulo from Artigo");
    }

    /// <summary>
    /// Id is passed as a bound parameter. The result is null when no row matches.
    /// </summary>
    public async Task<Artigo> GetDetail(string id)
    {
        return await dbSqlite.FindWithQueryAsync<Artigo>("Select * from Artigo Where Id=?", id);
    }
}

public interface IArtigosRepository : IBaseRepositorySqlite<Artigo>
{
    Task<List<Artigo>> GetCards();
    Task<Artigo> GetDetail(string id);
}
