// Stand-in for MediatR.Extensions.Autofac.DependencyInjection (not served here): registers the real MediatR
// mediator and the request handlers of the given assemblies in Autofac, written from PluginModule's calls.
using System.Reflection;
using Autofac;
using MediatR.Extensions.Autofac.DependencyInjection.Builder;

namespace MediatR.Extensions.Autofac.DependencyInjection.Builder
{
    public class MediatRConfiguration
    {
        public Assembly[] Assemblies { get; init; }
        public bool RegisterOpenGenericHandlers { get; init; }
    }

    public class MediatRConfigurationBuilder
    {
        private readonly Assembly[] _assemblies;
        private bool _openGenerics;

        private MediatRConfigurationBuilder(Assembly[] assemblies) => _assemblies = assemblies;

        public static MediatRConfigurationBuilder Create(params Assembly[] assemblies) => new(assemblies);

        public MediatRConfigurationBuilder WithAllOpenGenericHandlerTypesRegistered()
        {
            _openGenerics = true;
            return this;
        }

        public MediatRConfiguration Build() => new() { Assemblies = _assemblies, RegisterOpenGenericHandlers = _openGenerics };
    }
}

namespace MediatR.Extensions.Autofac.DependencyInjection
{
    public static class ContainerBuilderExtensions
    {
        public static ContainerBuilder RegisterMediatR(this ContainerBuilder builder, MediatRConfiguration configuration)
        {
            builder.RegisterType<Mediator>().As<IMediator>().InstancePerLifetimeScope();
            // Only IRequestHandler<,> implementations are registered here, while the real
            // extension also registers notification handlers and pipeline behaviors, which get no
            // registrations from this stub.
            builder.RegisterAssemblyTypes(configuration.Assemblies)
                .AsClosedTypesOf(typeof(IRequestHandler<,>))
                .InstancePerDependency();

            if (configuration.RegisterOpenGenericHandlers)
            {
                var openHandlers = configuration.Assemblies.SelectMany(a => a.GetTypes())
                    .Where(t => t.IsClass && !t.IsAbstract && t.IsGenericTypeDefinition
                        && t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IRequestHandler<,>)));
                foreach (var handler in openHandlers)
                    builder.RegisterGeneric(handler).AsImplementedInterfaces().InstancePerDependency();
            }
            return builder;
        }
    }
}
