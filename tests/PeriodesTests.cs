/*
 * Each UI test seeds an exercici, opens it, switches to the Periodes tab, and then works the grid
 * and the period popup. Grid rows are read back as trimmed cell text. The popup's form is
 * submitted through its component. The last test skips the UI and sends the modify request through
 * MediatR, to check the rule that refuses a period which does not exist.
 */
using Bunit;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using MyApp.Common.Enums;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Exercicis.StdFormPlugin.Components;
using MyApp.Exercicis.StdFormPlugin.Pages;
using Xunit;

namespace MyApp.Exercicis.Tests;

/// <summary>Jobs 8 and 9: the Periodes tab, its grid and the period popup.</summary>
public class PeriodesTests
{
    /// <summary>
    /// The tab appears only after the record loads, so the click is retried inside
    /// WaitForAssertion. The method then waits for the expected number of rows, which is 12 for a
    /// seeded calendar year.
    /// </summary>
    private static IRenderedComponent<ExerciciFormView> OpenPeriodes(PluginTestContext ctx, Exercici exercici, int rows = 12)
    {
        var page = ctx.RenderPage($"exercici_form/{exercici.Id}", exercici.Id);
        page.WaitForAssertion(() => page.Find("[role=tab]:contains('Periodes')").Click());
        page.WaitForAssertion(() => Assert.Equal(rows, page.FindAll("table.dx-grid tbody tr").Count));
        return page;
    }

    /// <summary>
    /// The row index starts at 0, so row 2 is period 3; column 1 holds the period code and column 3
    /// holds Data fi.
    /// </summary>
    private static string[] Cells(IRenderedComponent<ExerciciFormView> page, int row) =>
        page.FindAll("table.dx-grid tbody tr")[row].QuerySelectorAll("td").Select(td => td.TextContent.Trim()).ToArray();

    // The popup's form lies inside the page's form, which parsed markup drops: submit it from the popup component
    private static void SubmitPopup(IRenderedComponent<ExerciciFormView> page) =>
        page.FindComponent<ExerciciPeriodeForm>().Find("form").Submit();

    [Fact]
    public void PeriodesTabListsThePeriodsOfThatExerciciInOrder()
    {
        using var ctx = new PluginTestContext();
        ctx.Seed(1, 2024);
        // Extra exercicis from another year of the same company and from the same year of another
        // company. The grid must filter on both company and year to show exactly 12 rows.
        ctx.Seed(2, 2025);
        var exercici = ctx.Seed(1, 2025);

        var page = OpenPeriodes(ctx, exercici);

        Assert.Equal(new[] { "", "Periode", "Data inici", "Data fi", "Tancat", "" },
            page.FindAll("table.dx-grid th").Select(th => th.TextContent.Trim()));
        Assert.Equal(Enumerable.Range(1, 12).Select(n => n.ToString()),
            page.FindAll("table.dx-grid tbody tr").Select(tr => tr.QuerySelectorAll("td")[1].TextContent));
        // The first and last columns have no text, and Tancat is shown as the boolean's text,
        // False.
        Assert.Equal(new[] { "", "3", "01/03/2025", "31/03/2025", "False", "" }, Cells(page, 2));
    }

    [Fact]
    public void PenEditsAPeriodAndTheGridRefreshes()
    {
        using var ctx = new PluginTestContext();
        var page = OpenPeriodes(ctx, ctx.Seed(1, 2025));

        // The third pen edits period 3.
        page.FindAll("a[name=tt-edit-model]")[2].Click();
        page.WaitForAssertion(() => Assert.Equal("31/03/2025", page.Find("#datafinal_dateedit").GetAttribute("value")));
        Assert.Equal("01/03/2025", page.Find("#datainicial_dateedit").GetAttribute("value"));
        page.Find("#datafinal_dateedit").Change("30/03/2025");
        page.Find(".ads-popup input[type=checkbox]").Change(true);
        SubmitPopup(page);
        page.WaitForAssertion(() => Assert.Contains("Operació realitzada correctament!", page.Find(".ads-toasts").TextContent));

        // The popup stays open after a successful save and closes only on Tancar.
        page.Find(".ads-popup button[name=Tancar]").Click();
        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".ads-popup")));
        // The grid shows the new end date and the closed flag only after the popup closes and the
        // grid refreshes.
        page.WaitForAssertion(() => Assert.Equal(new[] { "", "3", "01/03/2025", "30/03/2025", "True", "" }, Cells(page, 2)));
        // All 12 pens are still there, because the exercici is not closed yet.
        Assert.Equal(12, page.FindAll("a[name=tt-edit-model]").Count);
    }

    [Fact]
    public void ClosingTheLastPeriodClosesTheExercici()
    {
        using var ctx = new PluginTestContext();
        // Periods 1 to 11 are closed at seed time, so index 11, period 12, is the last one still
        // open.
        var page = OpenPeriodes(ctx, ctx.Seed(1, 2025, periodesTancats: 11));

        page.FindAll("a[name=tt-edit-model]")[11].Click();
        page.WaitForAssertion(() => page.Find(".ads-popup input[type=checkbox]").Change(true));
        SubmitPopup(page);
        page.WaitForAssertion(() => Assert.Contains("Operació realitzada correctament!", page.Find(".ads-toasts").TextContent));
        page.Find(".ads-popup button[name=Tancar]").Click();

        // Once every period is closed the exercici closes, and the grid drops its edit pens.
        page.WaitForAssertion(() => Assert.Empty(page.FindAll("a[name=tt-edit-model]")));
        using var db = ctx.Db();
        Assert.Equal(SNEnum.S, db.Set<Exercici>().Single().CodiTancat);
        page.Find("[role=tab]:contains('Formulari')").Click();
        // A closed exercici also makes the main form read-only.
        Assert.True(page.Find("input[name=nomexercici_textbox]").HasAttribute("readonly"));
    }

    [Fact]
    public void ClosingThePopupWithChangesAsksFirst()
    {
        using var ctx = new PluginTestContext();
        var page = OpenPeriodes(ctx, ctx.Seed(1, 2025));
        page.FindAll("a[name=tt-edit-model]")[0].Click();
        // The popup renders after the click, so the change is retried until the date field exists.
        page.WaitForAssertion(() => page.Find("#datafinal_dateedit").Change("30/01/2025"));

        page.Find(".ads-popup button[name=Tancar]").Click();
        page.Find(".ads-message-popup button:contains('Si')").Click();

        page.WaitForAssertion(() => Assert.Empty(page.FindAll(".ads-popup")));
        // Answering Si throws away the edit, so Data fi keeps its seeded 31/01/2025.
        Assert.Equal("31/01/2025", Cells(page, 0)[3]);
    }

    [Fact]
    public async Task PeriodThatDoesNotExistIsRefused()
    {
        using var ctx = new PluginTestContext();
        ctx.Seed(1, 2025);
        var mediator = ctx.Services.GetRequiredService<IMediator>();

        // A seeded calendar year has periods 1 to 12, so period 13 must be refused with a failed
        // Result rather than an exception.
        Result<ModificarExerciciPeriodeRes> result = await mediator.Send(new ModificarExerciciPeriodeReq
        {
            CodiEmpresa = 1, CodiExercici = 2025, CodiPeriode = 13,
            DataInici = new DateTime(2026, 1, 1), DataFi = new DateTime(2026, 1, 31)
        });

        Assert.False(result.Succeeded);
        Assert.Equal("El periode 13 no existeix a l'exercici 2025!", result.Messages.Single());
    }
}
