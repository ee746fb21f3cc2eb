/*
 * Lists the feelings that can be tied to a relationship slip, and each Description holds an
 * explanatory sentence in Portuguese.
 */
using System.ComponentModel;

namespace Melnolix.Domain.Enums;

public enum SentimentoVacilo
{
    /// <summary>
    /// Numbering starts at 1, so the values run from Tristeza = 1 to Desvalorização = 9. The
    /// default value 0 matches no member, so an unset field can be told apart from a chosen
    /// feeling. Inserting a member in the middle shifts the value of every member after it.
    /// </summary>
    [Description("A tristeza persistente pode indicar problemas profundos na relação.")]
    Tristeza=1,
    [Description("A raiva ocasional pode ser gerenciável, mas se for constante e intensa, pode ser um sinal de problemas maiores.")]
    Raiva,
    [Description("Decepções frequentes podem erodir a confiança e o carinho na relação.")]
    Decepção,
    [Description("A insegurança pode corroer a base de confiança e estabilidade necessárias para um relacionamento saudável.")]
    Inseguranca,
    [Description("A falta de confiança é um dos fatores mais críticos que pode levar ao término de uma relação.")]
    Desconfiança,
    [Description("Sentir-se sozinho dentro de um relacionamento pode ser extremamente doloroso e um forte motivo para considerar o término.")]
    Solidão,
    [Description("A confusão pode ser temporária, mas se persistir, pode levar a questionamentos sobre a viabilidade da relação.")]
    Confusão,
    [Description("A ansiedade constante relacionada ao relacionamento pode ser desgastante e prejudicial.")]
    Ansiedade,
    [Description("Sentir-se desvalorizado pelo parceiro é um dos motivos mais significativos para terminar uma relação, pois afeta diretamente a autoestima e o respeito mútuo.")]
    Desvalorização
}
