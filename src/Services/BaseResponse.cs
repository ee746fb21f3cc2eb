/*
 * Carries a call's HTTP status, result and error text; IsSuccess means a status from 200 to 299,
 * so an unset status of 0 fails.
 */
using System.Net;

namespace Melnolix.Services;

public class BaseResponse<T>
{
    public HttpStatusCode StatusCode { get; set; }
    public T Result { get; set; }
    public bool IsSuccess => StatusCode >= HttpStatusCode.OK && StatusCode < HttpStatusCode.MultipleChoices;
    public string ErrorMessage { get; set; }
}
