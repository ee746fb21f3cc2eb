namespace Melnolix.Services.Interfaces;

/// <summary>
/// Base comum dos serviços REST; implementada por BaseService.
/// </summary>
public interface IBaseService
{
}
