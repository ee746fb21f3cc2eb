/*
 * Lists the love languages. Each Description attribute holds the Portuguese text shown for it, and
 * the values run from 0 to 4.
 */
using System.ComponentModel;

namespace Melnolix.Domain.Enums;

public enum LinguagemAmor
{
    [Description("Palavras de afirmação")]
    PalavrasAfirmacao,
    [Description("Tempo de qualidade")]
    TempoQualidade,
    [Description("Toque Físico")]
    ToqueFisico,
    [Description("Atos e Serviços")]
    AtosServicos,
    [Description("Presentes")]
    Presentes
}
