/*
 * Holds a JSON reply made of a success flag, a message and an untyped data payload.
 */
namespace Melnolix.Services.Base;

public class ApiResponse
{
    [System.Text.Json.Serialization.JsonPropertyName("success")] public bool Success { get; set; }

    [System.Text.Json.Serialization.JsonPropertyName("message")] public string Message { get; set; }

    [System.Text.Json.Serialization.JsonPropertyName("data")] public object Data { get; set; }
}
