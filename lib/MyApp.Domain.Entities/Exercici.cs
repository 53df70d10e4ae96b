/*
 * Domain entity for a company's fiscal year. The constructor sets the key values, stores the
 * editable fields through ModificarExercici and generates the monthly periodes. After that,
 * periodes change through ModificarPeriode, which also recomputes whether the whole year is
 * closed.
 */
using MyApp.Common.Enums;
using MyApp.Domain.Contracts;
using MyApp.Domain.Exceptions;

namespace MyApp.Domain.Entities;

/// <summary>
/// Exercici fiscal d'una empresa amb els seus periodes, un per mes.
/// </summary>
public class Exercici : IDbEntity
{
    public Guid Id { get; private set; }
    public int CodiEmpresa { get; private set; }
    public int CodiExercici { get; private set; }
    public string NomExercici { get; private set; } = string.Empty;
    public SNEnum CodiActivat { get; private set; }
    public SNEnum CodiTancat { get; private set; } = SNEnum.N;
    public DateTime DataInici { get; private set; }
    public DateTime DataFi { get; private set; }
    public DateTime DataLimit { get; private set; }
    public List<ExerciciPeriode> Periodes { get; private set; } = new();

    private Exercici()
    {
    }

    public Exercici(Guid id, int codiEmpresa, int codiExercici, string nomExercici, SNEnum codiActivat,
        DateTime dataInici, DateTime dataFi, DateTime dataLimit)
    {
        Id = id;
        CodiEmpresa = codiEmpresa;
        CodiExercici = codiExercici;
        ModificarExercici(nomExercici, codiActivat, dataInici, dataFi, dataLimit);

        // Un periode per mes de DataInici a DataFi; l'últim acaba a DataFi
        int codiPeriode = 1;
        // Each pass starts at inici and ends the day before the same day of the next month, cut
        // back to DataFi, with times of day dropped. A start on the 1st of a month and an end on
        // the 15th two months later gives three periodes, the third running from the 1st to the
        // 15th. A dataFi before dataInici gives none.
        for (DateTime inici = dataInici.Date; inici <= dataFi.Date; codiPeriode++)
        {
            DateTime fi = inici.AddMonths(1).AddDays(-1);
            if (fi > dataFi.Date) fi = dataFi.Date;
            Periodes.Add(new ExerciciPeriode(Guid.NewGuid(), codiEmpresa, codiExercici, codiPeriode, inici, fi));
            inici = fi.AddDays(1);
        }
    }

    /// <summary>
    /// Periodes are left untouched, so new dates here do not regenerate or move the existing
    /// periodes.
    /// </summary>
    public void ModificarExercici(string nomExercici, SNEnum codiActivat, DateTime dataInici, DateTime dataFi, DateTime dataLimit)
    {
        NomExercici = nomExercici;
        CodiActivat = codiActivat;
        DataInici = dataInici;
        DataFi = dataFi;
        DataLimit = dataLimit;
    }

    /// <summary>
    /// Modifica el periode; l'exercici queda tancat quan tots els seus periodes ho estan.
    /// </summary>
    public ExerciciPeriode ModificarPeriode(int codiPeriode, DateTime dataInici, DateTime dataFi, bool tancat)
    {
        // An unknown codiPeriode throws InvalidEntityOperationException, whose message is shown to
        // the user.
        ExerciciPeriode periode = Periodes.FirstOrDefault(p => p.CodiPeriode == codiPeriode)
            ?? throw new InvalidEntityOperationException($"El periode {codiPeriode} no existeix a l'exercici {CodiExercici}!");

        periode.DataInici = dataInici;
        periode.DataFi = dataFi;
        periode.Tancat = tancat;
        // This is recomputed on every change, so reopening any periode sets CodiTancat back to N.
        CodiTancat = Periodes.All(p => p.Tancat) ? SNEnum.S : SNEnum.N;
        return periode;
    }
}
