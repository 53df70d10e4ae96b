/*
 * Autofac module that registers, for one DbContext type, the Dotnetsvcs context-wrapper factory,
 * the primary-key, exercici and enum services, and every projection class found in the given
 * assemblies.
 */
using System.Reflection;
using Autofac;
using Module = Autofac.Module;
using Dotnetsvcs.DbCtx.Abstractions;
using Dotnetsvcs.Svc.Abstractions;
using Microsoft.EntityFrameworkCore;
using MyApp.Application.Features.EnumFeatures.Services;
using MyApp.Application.Features.ExerciciFeatures.Services;
using MyApp.Application.Infrastructure.Services;

namespace MyApp.CompositionRoot.DependencyInjection;

/// <summary>
/// Serveis d'aplicació i d'infraestructura sobre el context TDbContext: el context de Dotnetsvcs,
/// els serveis de MyApp i les projeccions de les assemblies donades.
/// </summary>
public class DotnetsvcsModule<TDbContext> : Module where TDbContext : DbContext
{
    private readonly Assembly[] _assemblies;

    public DotnetsvcsModule(params Assembly[] assemblies)
    {
        // Distinct stops an assembly passed twice from being scanned twice, which would register
        // its projections twice.
        _assemblies = assemblies.Distinct().ToArray();
    }

    protected override void Load(ContainerBuilder builder)
    {
        // The wrapper factory and the key service are single shared instances; the other services
        // are created anew on each resolution.
        builder.RegisterType<DbCtxWrapperFactory<TDbContext>>().As<IDbCtxWrapperFactory>().SingleInstance();
        builder.RegisterType<EntityPkeysSvc<TDbContext>>().As<IEntityPkeysSvc>().SingleInstance();
        builder.RegisterType<ObtenirExercicisSvc>().As<IObtenirExercicisSvc>().InstancePerDependency();
        builder.RegisterType<ObtenirEnumsSvc>().As<IObtenirEnumsSvc>().InstancePerDependency();

        builder.RegisterGeneric(typeof(ProjectionFactory<>)).As(typeof(IProjectionFactory<>)).InstancePerDependency();
        // Any class that implements a closed IProjection<,> is registered under all of its
        // interfaces.
        builder.RegisterAssemblyTypes(_assemblies)
            .Where(t => t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IProjection<,>)))
            .AsImplementedInterfaces()
            .InstancePerDependency();
    }
}
