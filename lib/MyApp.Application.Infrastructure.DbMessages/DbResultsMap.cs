/*
 * Turns a result code into the user message. 1, 0 and -1 are fixed cases, and ClauDuplicada and
 * ReferenciaEnUs get their own messages, so ErrorBaseDades (-9) and any unlisted code give the
 * generic database error.
 */
using MyApp.Common.Exceptions;

namespace MyApp.Application.Infrastructure.DbMessages;

/// <summary>
/// Clau de traducció del missatge de cada codi de resultat.
/// </summary>
public static class DbResultsMap
{
    public static string GetDbMessageMap(int dbResult) => dbResult switch
    {
        1 => "Operació realitzada correctament!",
        -1 => "Petició invàlida, revisa les dades!",
        0 => "No s'ha desat cap canvi!",
        HandleDbExceptions.ClauDuplicada => "Ja existeix un registre amb aquest codi!",
        HandleDbExceptions.ReferenciaEnUs => "El registre està en ús per altres registres!",
        _ => "Error de la base de dades!"
    };
}
