/*
 * Holds one couple timeline entry and resolves both partners' display names from the current
 * couple in App.GetUserContext(). Both name properties catch any failure, report it to Sentry and
 * return an empty string. A missing context or name therefore shows as blank instead of throwing.
 */
using Sentry;
using System;
using System.Globalization;

namespace Melnolix.Domain.Dtos;

public class TimelineItem
{
    private CultureInfo titleCaseFormatter;

    public string CasalId { get; set; }
    public string PessoaId { get; set; }
    public string PessoaIdDestino { get; set; }
    public string Atividade { get; set; }
    public string Observacao { get; set; }
    public string UrlAnexo { get; set; }
    public string Type { get; set; }
    public DateTime DataCadastro { get; set; }

    public string PessoaNome
    {
        get
        {
            try
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // An author equal to Pessoa1Id gives Pessoa1's name, and anything else gives
                // Pessoa2's. Lowering first lets ToTitleCase fix all-caps names.
                if (PessoaId == App.GetUserContext().Casal.Pessoa1Id)
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower());
                }
                else
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome.ToLower());
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

            return "";
        }
    }

    public string Pessoa2Nome
    {
        get
        {
            try
            {
                var cultureInfo = new CultureInfo("pt-BR", false);
                var ti = cultureInfo.TextInfo;

                // The inverse of PessoaNome: an author other than Pessoa1 yields Pessoa1's name.
                // This gives the partner who did not create the entry.
                if (PessoaId != App.GetUserContext().Casal.Pessoa1Id)
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa1.Nome.ToLower());
                }
                else
                {
                    return ti.ToTitleCase(App.GetUserContext().Casal.Pessoa2.Nome.ToLower());
                }
            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }

            return "";
        }
    }
}
