/*
 * Key values that identify an exercici or one of its periodes, matching the composite primary keys
 * in ExtendedAppDbContext; they are init-only, so they are fixed once built.
 */
namespace MyApp.Exercicis.StdSharedPlugin.Data.Requests;

/// <summary>Clau d'un exercici.</summary>
public record ExerciciPkeysReq
{
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
}

/// <summary>Clau d'un periode d'un exercici.</summary>
public record ExerciciPeriodePkeysReq
{
    public int CodiEmpresa { get; init; }
    public int CodiExercici { get; init; }
    public int CodiPeriode { get; init; }
}
