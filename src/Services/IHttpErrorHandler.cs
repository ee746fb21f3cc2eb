/*
 * Takes an exception from an HTTP call and deals with it in one place.
 */
namespace Melnolix.Services;
public interface IHttpErrorHandler
{
    void Handle(Exception ex);
}
