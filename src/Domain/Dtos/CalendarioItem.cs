/*
 * Holds one calendar event: its date, title, a memory link, and the person and couple it belongs
 * to.
 */
using System;

namespace Melnolix.Domain.Dtos
{
    public class CalendarioItem
    {
        public string Id { get; set; }
        public DateTime DataDoEvento { get; set; }
        public string UrlLembranca { get; set; }
        public string PessoaId { get; set; }
        public string CasalId { get; set; }
        public string Titulo { get; set; }
    }
}
