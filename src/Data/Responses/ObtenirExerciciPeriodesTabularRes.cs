/*
 * One row of the period grid, made by IExerciciPeriodeTabularProj; its three Codi fields form the
 * period key.
 */
namespace MyApp.Exercicis.StdFormPlugin.Data.Responses
{
    public record ObtenirExerciciPeriodesTabularRes
    {
        public Guid Id { get; init; }
        public int CodiEmpresa { get; init; }
        public int CodiExercici { get; init; }
        public int CodiPeriode { get; init; }
        public DateTime DataInici { get; init; }
        public DateTime DataFi { get; init; }
        public bool Tancat { get; init; }
    }
}
