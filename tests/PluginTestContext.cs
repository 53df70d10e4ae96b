/*
 * The context registers services the way the host does: AddHostServices, then Autofac with
 * HostSetup.RegisterPlugin. Sign-in is faked through bUnit's authorization with the user "demo",
 * the given role and a CodiEmpresa claim. Each context gets its own named SQLite in-memory
 * database, and its schema is created in the constructor. Tests use Db for fresh DbContexts, Seed
 * to insert an exercici, and RenderPage to open the form.
 */
using System.Security.Claims;
using Autofac.Extensions.DependencyInjection;
using Bunit;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MyApp.Common.Enums;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Pages;
using MyApp.Host;
using MyAppExt.Db.Contexts;

namespace MyApp.Exercicis.Tests;

/// <summary>
/// A bUnit context wired as the host wires the plug-in (HostSetup, Autofac), on an in-memory SQLite database,
/// signed in with the given company and role.
/// </summary>
public class PluginTestContext : BunitContext
{
    /// <summary>
    /// A shared-cache in-memory SQLite database lasts only while a connection to it is open. This
    /// connection holds it open across the short-lived DbContexts until the context is disposed.
    /// </summary>
    private readonly SqliteConnection _keepAlive;

    public PluginTestContext(int codiEmpresa = 1, string rol = "Admin")
    {
        // A new Guid per context gives each test its own database name, so tests running in
        // parallel share no rows.
        string connectionString = $"Data Source=file:{Guid.NewGuid()}?mode=memory&cache=shared";
        _keepAlive = new SqliteConnection(connectionString);
        _keepAlive.Open();
        var configuration = new ConfigurationBuilder()
            .AddInMemoryCollection(new Dictionary<string, string> { ["ConnectionStrings:Default"] = connectionString })
            .Build();

        Services.AddHostServices(configuration);
        Services.AddLogging();
        var authorization = AddAuthorization();
        authorization.SetAuthorized("demo");
        authorization.SetRoles(rol);
        authorization.SetClaims(new Claim("CodiEmpresa", codiEmpresa.ToString()));
        // All registrations come before Db() below, which is the first call that resolves a
        // service.
        Services.UseServiceProviderFactory(new AutofacServiceProviderFactory(), HostSetup.RegisterPlugin);

        using var db = Db();
        db.Database.EnsureCreated();
    }

    /// <summary>
    /// Each call returns a new context, which the caller must dispose.
    /// </summary>
    public ExtendedAppDbContext Db() => Services.GetRequiredService<IDbContextFactory<ExtendedAppDbContext>>().CreateDbContext();

    /// <summary>
    /// 1 January to 31 December gives twelve monthly periods. The first periodesTancats of them are
    /// closed with their own dates, iterating over a copied list. The returned entity is detached,
    /// and tests mostly use its Id.
    /// </summary>
    public Exercici Seed(int codiEmpresa, int codiExercici, int periodesTancats = 0)
    {
        var exercici = new Exercici(Guid.NewGuid(), codiEmpresa, codiExercici, $"Exercici {codiExercici}", SNEnum.S,
            new DateTime(codiExercici, 1, 1), new DateTime(codiExercici, 12, 31), new DateTime(codiExercici, 12, 31));
        foreach (var periode in exercici.Periodes.Take(periodesTancats).ToList())
            exercici.ModificarPeriode(periode.CodiPeriode, periode.DataInici, periode.DataFi, true);
        using var db = Db();
        db.Add(exercici);
        db.SaveChanges();
        return exercici;
    }

    /// <summary>The page as the router opens it at its URL.</summary>
    public IRenderedComponent<ExerciciFormView> RenderPage(string uri, Guid id = default)
    {
        // Navigating first sets the URI, including any ?clone=true, before the page renders. The
        // Id is passed separately as a parameter, as the router would; the default Guid stands for
        // a new record.
        Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().NavigateTo(uri);
        var page = Render<ExerciciFormView>(parameters => parameters.Add(p => p.Id, id));
        page.WaitForElement("input[name=codi_spinedit]");
        return page;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // The base disposal runs first and disposes the services; closing the connection after
        // that drops the in-memory database.
        if (disposing) _keepAlive.Dispose();
    }
}
