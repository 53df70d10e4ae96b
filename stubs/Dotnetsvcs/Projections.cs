// Stand-in for Dotnetsvcs.Svc.Abstractions (not served here): projections of entities to DTOs and their factory,
// written from the plug-in's calls.
using System.Linq.Expressions;
using Dotnetsvcs.DbCtx.Abstractions;

namespace Dotnetsvcs.Svc.Abstractions
{
    public interface IProjection<TEntity, TDto>
    {
        Task<Expression<Func<TEntity, TDto>>> GetToDtoDataAsync(IDbCtxWrapper ctx);
    }

    public interface IProjectionFactory<T>
    {
        T Create();
    }

    /// <summary>Creates a new projection each call, through the container's factory delegate.</summary>
    public class ProjectionFactory<T> : IProjectionFactory<T>
    {
        private readonly Func<T> _create;

        public ProjectionFactory(Func<T> create) => _create = create;

        public T Create() => _create();
    }
}
