/*
 * Maps an HTTP status, given as text, to a Portuguese message for the user. Callers pass
 * HttpStatusCode.ToString(), which is the enum name. Parsing ignores case and also accepts numeric
 * text.
 */
using System;
using System.Net;

namespace Melnolix.Services;

public class HttpStatusHandler
{
    public static string GetFriendlyMessage(string statusCodeString)
    {
        // Example: "NotFound" and "404" both parse to NotFound; "418" parses but falls to the
        // unknown-error branch, and non-numeric text that names no member yields the invalid-code
        // message.
        if (Enum.TryParse(statusCodeString, true, out HttpStatusCode httpStatusCode))
        {
            return httpStatusCode switch
            {
                HttpStatusCode.OK => "Operação realizada com sucesso.",
                HttpStatusCode.BadRequest => "Houve um problema com a solicitação. Verifique os dados e tente novamente.",
                HttpStatusCode.Unauthorized => "Problemas com sua conta. Confira se está ativada ou se foi criada corretamente.",
                HttpStatusCode.Forbidden => "Você não tem permissão para acessar este recurso.",
                HttpStatusCode.NotFound => "O recurso solicitado não foi encontrado.",
                HttpStatusCode.InternalServerError => "Ocorreu um erro no servidor. Tente novamente mais tarde.",
                _ => "Ocorreu um erro desconhecido. Por favor, tente novamente.",
            };
        }
        else
        {
            return "Código de status inválido.";
        }
    }
}
