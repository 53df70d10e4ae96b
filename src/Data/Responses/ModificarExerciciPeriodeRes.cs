using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Data.Responses;

using MyApp.Application.Infrastructure.Interfaces.Commands;

/// <summary>
/// Resposta del comandament ModificarExercici.
/// </summary>
public partial record ModificarExerciciPeriodeRes : IModificarRes
{
    /// <summary>
    /// Identificador intern de l'exercici.
    /// </summary>
    public Guid Id { get; init; }
    
    /// <summary>
    /// Claus del període que s'ha modificat.
    /// </summary>
    public ExerciciPeriodePkeysReq PkeysReq { get; init; }
    
    /// <summary>
    /// Estat de la comanda. 0 = success / altres = error.
    ///</summary>
    public required int ResultCode { get; init; }

    /// <summary>
    /// Text que explica l'estat de la comanda.
    /// </summary>
    public string ResultMessage { get; init; } = string.Empty;
}
