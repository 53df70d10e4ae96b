using System.Reflection;
using Autofac;

namespace MyApp.Facade.UI.Infrastructure.DependencyInjection;

public static class FacadeRegistration
{
    /// <summary>
    /// Registra cada façana (derivada de BaseFacade) de les assemblies per les seves interfícies.
    /// </summary>
    public static ContainerBuilder AddFacade(this ContainerBuilder builder, params Assembly[] assemblies)
    {
        builder.RegisterAssemblyTypes(assemblies.Distinct().ToArray())
            .Where(t => t.IsSubclassOf(typeof(BaseFacade)))
            .AsImplementedInterfaces()
            .InstancePerDependency();
        return builder;
    }
}
