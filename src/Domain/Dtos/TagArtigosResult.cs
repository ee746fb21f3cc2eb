/*
 * Groups articles under one tag, with a count kept separately from the list.
 */
using System.Collections.Generic;

namespace Melnolix.Domain.Dtos
{
    public class TagArtigosResult
    {
        public string Tag { get; set; }
        public int QuantidadeArtigos { get; set; }
        public List<Artigo> Artigos { get; set; }
    }
}
