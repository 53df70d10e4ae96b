/*
 * These tests build Exercici objects directly, with no page or database involved, and check the
 * periods the constructor creates and how CodiTancat follows the closed state of the periods.
 */
using MyApp.Common.Enums;
using MyApp.Domain.Entities;
using Xunit;

namespace MyApp.Exercicis.Tests;

/// <summary>The domain rules that the jobs rest on: the periods an exercici gets, and its closed state.</summary>
public class ExerciciTests
{
    [Fact]
    public void PeriodsRunMonthlyAndTheLastEndsAtDataFi()
    {
        var exercici = new Exercici(Guid.NewGuid(), 1, 2025, "Exercici 2025", SNEnum.S,
            new DateTime(2025, 7, 1), new DateTime(2026, 3, 15), new DateTime(2026, 3, 15));

        // 1 July 2025 to 15 March 2026 covers July to March, which is nine months, so the codes
        // run from 1 to 9.
        Assert.Equal(Enumerable.Range(1, 9), exercici.Periodes.Select(p => p.CodiPeriode));
        Assert.Equal((new DateTime(2025, 7, 1), new DateTime(2025, 7, 31)), (exercici.Periodes[0].DataInici, exercici.Periodes[0].DataFi));
        // The last period starts on 1 March but ends at the exercici's 15 March end date, not at
        // the end of the month.
        Assert.Equal((new DateTime(2026, 3, 1), new DateTime(2026, 3, 15)), (exercici.Periodes[8].DataInici, exercici.Periodes[8].DataFi));
        Assert.All(exercici.Periodes, p => Assert.False(p.Tancat));
    }

    [Fact]
    public void ExerciciIsClosedOnlyWhileEveryPeriodIs()
    {
        var exercici = new Exercici(Guid.NewGuid(), 1, 2025, "Exercici 2025", SNEnum.S,
            new DateTime(2025, 1, 1), new DateTime(2025, 2, 28), new DateTime(2025, 2, 28));

        // With two periods, closing only period 1 leaves the exercici open; closing both closes
        // it; reopening one opens it again.
        exercici.ModificarPeriode(1, new DateTime(2025, 1, 1), new DateTime(2025, 1, 31), true);
        Assert.Equal(SNEnum.N, exercici.CodiTancat);
        exercici.ModificarPeriode(2, new DateTime(2025, 2, 1), new DateTime(2025, 2, 28), true);
        Assert.Equal(SNEnum.S, exercici.CodiTancat);
        exercici.ModificarPeriode(1, new DateTime(2025, 1, 1), new DateTime(2025, 1, 31), false);
        Assert.Equal(SNEnum.N, exercici.CodiTancat);
    }
}
