/*
 * Gives the host's two registration steps. AddHostServices puts localization, the HTTP context
 * accessor, the toast, session and grid-state services and a SQLite context factory in the ASP.NET
 * Core collection. RegisterPlugin adds the plug-in's Autofac module and its navigation plug-ins to
 * the container.
 */
using Autofac;
using Microsoft.EntityFrameworkCore;
using MyApp.Application.Infrastructure.Auth;
using MyApp.Common.Services;
using MyApp.Exercicis.StdFormPlugin;
using MyApp.Exercicis.StdSharedPlugin.State;
using MyApp.NavigationPlugin.Abstractions;
using MyAppExt.Db.Contexts;

namespace MyApp.Host;

/// <summary>
/// What the host gives the plug-in: its Autofac module and menu, and the host-side services its classes inject.
/// </summary>
public static class HostSetup
{
    public static IServiceCollection AddHostServices(this IServiceCollection services, IConfiguration configuration)
    {
        services.AddLocalization();
        services.AddHttpContextAccessor();
        services.AddScoped<IAdsToastService, AdsToastService>();
        services.AddScoped<ISessioInfoService, SessioInfoService>();
        services.AddScoped<IExerciciGridPageState, ExerciciGridPageState>();
        // Uses the connection string named Default; Program.cs uses this factory to create the
        // schema at startup.
        services.AddDbContextFactory<ExtendedAppDbContext>(options => options.UseSqlite(configuration.GetConnectionString("Default")));
        return services;
    }

    public static void RegisterPlugin(ContainerBuilder builder)
    {
        builder.RegisterModule<PluginModule>();
        builder.RegisterAssemblyTypes(typeof(PluginModule).Assembly).AssignableTo<INavigationPlugin>().As<INavigationPlugin>();
    }
}
