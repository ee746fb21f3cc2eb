using Melnolix.Domain.Dtos;

namespace Melnolix.Db;
public class ArtigosRepository : RepositoryBase<Artigo>, IArtigosRepository
{
    public ArtigosRepository()
    {
        dbSqlite.CreateTableAsync<Artigo>();
    }

    public async Task<List<Artigo>> GetCards()
    {
        // Only Id, ThumbNail and Titulo are read. Other Artigo properties keep their defaults, so
        // use GetDetail for the full row.
        var result = await dbSqlite.QueryAsync<Artigo>("Select Id,ThumbNail, Titulo from Artigo");
        return result;
    }

    public async Task<Artigo> GetDetail(string id)
    {
        var result = await dbSqlite.FindWithQueryAsync<Artigo>("Select * from Artigo Where Id=?", id);
        return result;
    }
}

public interface IArtigosRepository : IBaseRepositorySqlite<Artigo>
{
    Task<List<Artigo>> GetCards();
    Task<Artigo> GetDetail(string id);
}
