/*
 * Starts the Blazor Server host with Autofac as the container, filled by HostSetup and by the
 * services added here, creates the database schema before running, and maps the host's and the
 * plug-in assembly's routable components.
 */
using Autofac;
using Autofac.Extensions.DependencyInjection;
using Microsoft.EntityFrameworkCore;
using MyApp.Exercicis.StdFormPlugin;
using MyApp.Host;
using MyApp.Host.Components;
using MyAppExt.Db.Contexts;
using SignIn.StandIn;

var builder = WebApplication.CreateBuilder(args);

builder.WebHost.UseStaticWebAssets(); // serves blazor.web.js when run from the build output
builder.Host.UseServiceProviderFactory(new AutofacServiceProviderFactory());
builder.Host.ConfigureContainer<ContainerBuilder>(HostSetup.RegisterPlugin);
builder.Services.AddHostServices(builder.Configuration);
builder.Services.AddSignInStandIn();
builder.Services.AddAuthorization();
builder.Services.AddCascadingAuthenticationState();
builder.Services.AddRazorComponents().AddInteractiveServerComponents();

var app = builder.Build();

// EnsureCreated creates the database from ExtendedAppDbContext's model if it is missing and
// applies no migrations; the context is disposed right after.
using (var db = app.Services.GetRequiredService<IDbContextFactory<ExtendedAppDbContext>>().CreateDbContext())
    db.Database.EnsureCreated();

app.MapStaticAssets();
app.UseAntiforgery();
app.MapRazorComponents<App>()
    .AddInteractiveServerRenderMode()
    .AddAdditionalAssemblies(typeof(PluginModule).Assembly);

app.Run();
