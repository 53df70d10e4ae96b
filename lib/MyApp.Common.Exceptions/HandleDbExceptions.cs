using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace MyApp.Common.Exceptions;

/// <summary>
/// Tradueix l'error de la base de dades a un codi de resultat (DbResultsMap en dona el missatge).
/// </summary>
public static class HandleDbExceptions
{
    public const int ClauDuplicada = -2;
    public const int ReferenciaEnUs = -3;
    public const int ErrorBaseDades = -9;

    public static int HandleDbUpdateException(DbUpdateException ex) =>
        (ex.InnerException as SqliteException)?.SqliteExtendedErrorCode switch
        {
            1555 or 2067 => ClauDuplicada, // SQLITE_CONSTRAINT_PRIMARYKEY, SQLITE_CONSTRAINT_UNIQUE
            787 => ReferenciaEnUs, // SQLITE_CONSTRAINT_FOREIGNKEY
            _ => ErrorBaseDades
        };
}
