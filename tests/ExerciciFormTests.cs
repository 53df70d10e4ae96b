/*
 * Each test builds its own PluginTestContext, which gets a fresh in-memory database, seeds rows
 * where needed, and renders the Exercici form at the URL the router would use. It then drives the
 * page with bUnit change, click and submit events on elements found by their name attributes.
 * Results are checked in three places: the toast text, the NavigationManager history, and the
 * database read through a new DbContext. WaitForAssertion is used wherever the page updates after
 * an awaited load or save.
 */
using Bunit;
using Bunit.TestDoubles;
using Microsoft.AspNetCore.Components;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MyApp.Common.Enums;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Pages;
using Xunit;

namespace MyApp.Exercicis.Tests;

/// <summary>Jobs 2 to 7: the Exercici form, from the page down to the database.</summary>
public class ExerciciFormTests
{
    /// <summary>
    /// Submits the form element itself instead of clicking Guardar, so it exercises the form's
    /// submit handler whatever the button's state.
    /// </summary>
    private static void Submit(IRenderedComponent<ExerciciFormView> page) => page.Find("form").Submit();

    /// <summary>
    /// Returns all the text of the toast container, so callers match a message with Contains rather
    /// than Equal.
    /// </summary>
    private static string Toast(IRenderedComponent<ExerciciFormView> page) => page.Find(".ads-toasts").TextContent;

    /// <summary>
    /// The cast throws if the registered NavigationManager is not bUnit's own; tests read First()
    /// as the latest navigation.
    /// </summary>
    private static IEnumerable<string> History(PluginTestContext ctx) =>
        ((BunitNavigationManager)ctx.Services.GetRequiredService<NavigationManager>()).History.Select(h => h.Uri);

    [Fact]
    public void AddAutofillsAndInsertsTheExerciciWithItsPeriods()
    {
        // Company 3 instead of the default 1, so the assertion below shows that the new row takes
        // its CodiEmpresa from the signed-in claim.
        using var ctx = new PluginTestContext(codiEmpresa: 3);
        var page = ctx.RenderPage("exercici_form");
        // On a blank form Guardar starts disabled, before any field is touched.
        Assert.True(page.Find("button[name=Guardar]").HasAttribute("disabled"));
        Assert.Equal("Si", page.Find("select[name=activat_combobox] option[selected]").TextContent);
        Assert.Equal("No", page.Find("select[name=tancat_combobox] option[selected]").TextContent);

        page.Find("input[name=codi_spinedit]").Change("2025");
        // Autofill works from the code alone: 2025 gives the name "Exercici 2025" and the end date
        // 31/12/2025.
        page.Find("button:contains('Emplenar camps')").Click();
        Assert.Equal("Exercici 2025", page.Find("input[name=nomexercici_textbox]").GetAttribute("value"));
        Assert.Equal("31/12/2025", page.Find("input[name=datafinal_dateedit]").GetAttribute("value"));
        Assert.False(page.Find("button[name=Guardar]").HasAttribute("disabled"));
        Submit(page);

        page.WaitForAssertion(() => Assert.Contains("Operació realitzada correctament!", Toast(page)));
        using var db = ctx.Db();
        var exercici = db.Set<Exercici>().Single();
        // Twelve periods are expected for a year ending 31/12/2025, one per month.
        Assert.Equal((3, 2025, "Exercici 2025", 12), (exercici.CodiEmpresa, exercici.CodiExercici, exercici.NomExercici, exercici.Periodes.Count));
        // After the insert the page moves to the record's own URL. Only then do the Periodes tab
        // and the read-only code field appear.
        Assert.Contains($"exercici_form/{exercici.Id}", History(ctx).First());
        page.WaitForAssertion(() => Assert.NotNull(page.Find("[role=tab]:contains('Periodes')")));
        Assert.True(page.Find("input[name=codi_spinedit]").HasAttribute("readonly"));
    }

    [Fact]
    public void ModifySavesTheChanges()
    {
        using var ctx = new PluginTestContext();
        var seeded = ctx.Seed(1, 2025);
        var page = ctx.RenderPage($"exercici_form/{seeded.Id}", seeded.Id);
        // The record loads after the first render, so the test waits until its name is shown
        // before editing.
        page.WaitForAssertion(() => Assert.Equal("Exercici 2025", page.Find("input[name=nomexercici_textbox]").GetAttribute("value")));

        page.Find("input[name=nomexercici_textbox]").Change("Exercici modificat");
        // Dates are typed as dd/MM/yyyy; 31/01/2026 must be stored as 2026-01-31.
        page.Find("input[name=datalimit_dateedit]").Change("31/01/2026");
        Submit(page);

        page.WaitForAssertion(() => Assert.Contains("Operació realitzada correctament!", Toast(page)));
        using var db = ctx.Db();
        var exercici = db.Set<Exercici>().Single();
        Assert.Equal(("Exercici modificat", new DateTime(2026, 1, 31)), (exercici.NomExercici, exercici.DataLimit));

        // A save that fails (another user deleted the record) keeps the user's edits in the form
        db.Remove(exercici);
        // The row is deleted through the test's own context, so the page's next save finds nothing
        // to update.
        db.SaveChanges();
        page.Find("input[name=nomexercici_textbox]").Change("Canvi pendent");
        Submit(page);
        page.WaitForAssertion(() => Assert.Single(page.FindAll(".ads-toast-error")));
        Assert.Equal("Canvi pendent", page.Find("input[name=nomexercici_textbox]").GetAttribute("value"));
        // Guardar stays enabled after the failed save, so the user can retry.
        Assert.False(page.Find("button[name=Guardar]").HasAttribute("disabled"));
    }

    [Fact]
    public void RecordOfAnotherCompanyIsRefused()
    {
        using var ctx = new PluginTestContext(codiEmpresa: 1);
        // The context signs in as company 1 but the record belongs to company 2.
        var other = ctx.Seed(2, 2025);
        var page = ctx.RenderPage($"exercici_form/{other.Id}", other.Id);
        Assert.Contains(History(ctx), uri => uri.EndsWith($"/avis/{AdsAvisosEnum.RegistreNoVàlid}"));
        // The record's data must not reach the markup, even though the page rendered.
        Assert.DoesNotContain("Exercici 2025", page.Markup);
    }

    [Fact]
    public void CloneLoadsACopyAndInsertsANewExercici()
    {
        using var ctx = new PluginTestContext();
        var seeded = ctx.Seed(1, 2025);
        var page = ctx.RenderPage($"exercici_form/{seeded.Id}?clone=true", seeded.Id);
        page.WaitForAssertion(() => Assert.Equal("Exercici 2025", page.Find("input[name=nomexercici_textbox]").GetAttribute("value")));
        // In a clone the code is reset and shown as 0000, so a new code has to be entered before
        // saving.
        Assert.Equal("0000", page.Find("input[name=codi_spinedit]").GetAttribute("value"));

        page.Find("input[name=codi_spinedit]").Change("2026");
        Submit(page);

        page.WaitForAssertion(() => Assert.Contains("Operació realitzada correctament!", Toast(page)));
        using var db = ctx.Db();
        // The filter is needed because the original 2025 row is still there.
        var copia = db.Set<Exercici>().Single(e => e.CodiExercici == 2026);
        Assert.NotEqual(seeded.Id, copia.Id);
        // The copy keeps the source's name and gets its own twelve periods.
        Assert.Equal(("Exercici 2025", 12), (copia.NomExercici, copia.Periodes.Count));
    }

    [Fact]
    public void DeleteAsksThenDeletesTheExerciciWithItsPeriods()
    {
        using var ctx = new PluginTestContext();
        var seeded = ctx.Seed(1, 2025);
        var page = ctx.RenderPage($"exercici_form/{seeded.Id}", seeded.Id);
        // Eliminar is enabled only once the record has loaded.
        page.WaitForAssertion(() => Assert.False(page.Find("button[name=Eliminar]").HasAttribute("disabled")));

        page.Find("button[name=Eliminar]").Click();
        Assert.Contains("Vol eliminar aquest registre?", page.Find(".ads-message-popup").TextContent);
        page.Find(".ads-message-popup button:contains('Si')").Click();

        page.WaitForAssertion(() => Assert.Contains("/exercicis?reloadSettings=true", History(ctx).First()));
        using var db = ctx.Db();
        Assert.Empty(db.Set<Exercici>());
        // Deleting the exercici also removes its periods.
        Assert.Empty(db.Set<ExerciciPeriode>());
    }

    [Fact]
    public void CloseWithUnsavedChangesAsksFirst()
    {
        using var ctx = new PluginTestContext();
        var page = ctx.RenderPage("exercici_form");
        page.Find("input[name=nomexercici_textbox]").Change("canvi");

        page.Find("button[name=Tancar]").Click();
        Assert.Contains("Hi han canvis sense guardar", page.Find(".ads-message-popup").TextContent);
        // Answering No closes the prompt and leaves the page where it is.
        page.Find(".ads-message-popup button:contains('No')").Click();
        Assert.Empty(page.FindAll(".ads-message-popup"));
        Assert.DoesNotContain(History(ctx), uri => uri.Contains("/exercicis"));

        page.Find("button[name=Tancar]").Click();
        page.Find(".ads-message-popup button:contains('Si')").Click();
        Assert.Contains("/exercicis?reloadSettings=true", History(ctx).First());
    }

    [Fact]
    public void InvalidCodeShowsTheToastAndTheValidatorsMessage()
    {
        using var ctx = new PluginTestContext();
        var page = ctx.RenderPage("exercici_form");
        // Only the name is filled and the code is left empty, so the save must fail validation.
        page.Find("input[name=nomexercici_textbox]").Change("sense codi");
        Submit(page);

        page.WaitForAssertion(() => Assert.Contains("Registre invàlid, revisa els camps!", Toast(page)));
        page.Find("button[name=Errors]").Click();
        // The validator's own message is reached only by opening the Errors flyout; the toast
        // carries just the general notice.
        Assert.Contains("Exercici és un camp obligatori!", page.Find(".validation-flyout").TextContent);
        using var db = ctx.Db();
        Assert.Empty(db.Set<Exercici>());
    }

    [Fact]
    public void DuplicateCodeShowsTheTranslatedDatabaseMessage()
    {
        using var ctx = new PluginTestContext();
        ctx.Seed(1, 2025);
        var page = ctx.RenderPage("exercici_form");
        page.Find("input[name=codi_spinedit]").Change("2025");
        page.Find("button:contains('Emplenar camps')").Click();
        Submit(page);

        // A second exercici with the same company and code is refused by the database, and the
        // test expects that refusal to come back as this message.
        page.WaitForAssertion(() => Assert.Contains("Ja existeix un registre amb aquest codi!", Toast(page)));
        using var db = ctx.Db();
        // Single confirms that no second row was written.
        Assert.Single(db.Set<Exercici>());
    }
}
