/*
 * Chooses whose profile is meant: one's own, the couple's, or the spouse's.
 */
namespace Melnolix.Domain.Enums;

public enum TipoPerfil
{
    MeuPerfil = 0,
    NossoPerfil = 1,
    PerfilConjuge = 2
}
