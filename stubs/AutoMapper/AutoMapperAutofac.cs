// Stand-in for AutoMapper.Contrib.Autofac.DependencyInjection (not served here): registers the real AutoMapper
// mapper with the profiles of the given assemblies in Autofac, written from PluginModule's call.
using System.Reflection;
using Autofac;
using AutoMapper;

namespace AutoMapper.Contrib.Autofac.DependencyInjection
{
    public static class ContainerBuilderExtensions
    {
        public static ContainerBuilder RegisterAutoMapper(this ContainerBuilder builder, params Assembly[] assemblies)
        {
            builder.Register(_ => new MapperConfiguration(cfg => cfg.AddMaps(assemblies)))
                .AsSelf().SingleInstance();
            builder.Register(c => c.Resolve<MapperConfiguration>().CreateMapper()).As<IMapper>().SingleInstance();
            return builder;
        }
    }
}
