/*
 * Holds a named value with its description, a non-negotiable flag and a list of actions, each of
 * which is only a description.
 */
using System.Collections.Generic;

namespace Melnolix.Domain.Dtos;

public class Valor
{
    public string Nome { get; set; }
    public List<Acao> Acoes { get; set; } = new List<Acao>();
    public string Descricao { get; set; }
    public bool ValorInegociavel { get; set; }
}

public class Acao
{
    public string Descricao { get; set; }
}
