/*
 * One monthly period of an Exercici, keyed by company, exercici and period codes. Its dates and
 * Tancat have internal setters, so code outside the domain assembly must change them through
 * Exercici.ModificarPeriode.
 */
using MyApp.Domain.Contracts;

namespace MyApp.Domain.Entities;

/// <summary>
/// Periode d'un exercici; només es modifica a través de l'exercici.
/// </summary>
public class ExerciciPeriode : IDbEntity
{
    public Guid Id { get; private set; }
    public int CodiEmpresa { get; private set; }
    public int CodiExercici { get; private set; }
    public int CodiPeriode { get; private set; }
    public DateTime DataInici { get; internal set; }
    public DateTime DataFi { get; internal set; }
    public bool Tancat { get; internal set; }

    private ExerciciPeriode()
    {
    }

    /// <summary>
    /// Tancat is not set here, so a new periode starts open (false).
    /// </summary>
    public ExerciciPeriode(Guid id, int codiEmpresa, int codiExercici, int codiPeriode, DateTime dataInici, DateTime dataFi)
    {
        Id = id;
        CodiEmpresa = codiEmpresa;
        CodiExercici = codiExercici;
        CodiPeriode = codiPeriode;
        DataInici = dataInici;
        DataFi = dataFi;
    }
}
