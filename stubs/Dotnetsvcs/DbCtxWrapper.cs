// Stand-in for Dotnetsvcs.DbCtx.Abstractions (not served here): the context and transaction wrappers
// over EF Core that the plug-in's handlers call, written from those calls.
using System.Data;
using Dotnetsvcs.DbCtx.Abstractions.Transactions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Dotnetsvcs.DbCtx.Abstractions
{
    public interface IDbCtxWrapper : IDisposable
    {
        IQueryable<T> Set<T>() where T : class;
        IQueryable<T> SetAsNoTracking<T>() where T : class;
        Task AddAsync<T>(T entity) where T : class;
        void Remove<T>(T entity) where T : class;
        ValueTask<T> FindAsync<T>(object[] keyValues) where T : class;
        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
        Task<ITxWrapper> BeginTransaccioAsync(IsolationLevel isolationLevel);
    }

    public interface IDbCtxWrapperFactory
    {
        IDbCtxWrapper CreateCtx();
    }

    /// <summary>Each context is a new DbContext from the EF Core factory.</summary>
    public class DbCtxWrapperFactory<TDbContext> : IDbCtxWrapperFactory where TDbContext : DbContext
    {
        private readonly IDbContextFactory<TDbContext> _factory;

        public DbCtxWrapperFactory(IDbContextFactory<TDbContext> factory) => _factory = factory;

        public IDbCtxWrapper CreateCtx() => new DbCtxWrapper(_factory.CreateDbContext());
    }

    public class DbCtxWrapper : IDbCtxWrapper
    {
        private readonly DbContext _db;

        public DbCtxWrapper(DbContext db) => _db = db;

        public IQueryable<T> Set<T>() where T : class => _db.Set<T>();
        public IQueryable<T> SetAsNoTracking<T>() where T : class => _db.Set<T>().AsNoTracking();
        public async Task AddAsync<T>(T entity) where T : class => await _db.AddAsync(entity);
        public void Remove<T>(T entity) where T : class => _db.Remove(entity);
        public ValueTask<T> FindAsync<T>(object[] keyValues) where T : class => _db.FindAsync<T>(keyValues);
        public Task<int> SaveChangesAsync(CancellationToken cancellationToken = default) => _db.SaveChangesAsync(cancellationToken);

        public async Task<ITxWrapper> BeginTransaccioAsync(IsolationLevel isolationLevel) =>
            new TxWrapper(await _db.Database.BeginTransactionAsync(isolationLevel));

        public void Dispose() => _db.Dispose();
    }
}

namespace Dotnetsvcs.DbCtx.Abstractions.Transactions
{
    public interface ITxWrapper : IDisposable
    {
        Task CommitAsync();
        Task RollbackAsync();
    }

    public class TxWrapper : ITxWrapper
    {
        private readonly IDbContextTransaction _tx;

        public TxWrapper(IDbContextTransaction tx) => _tx = tx;

        public Task CommitAsync() => _tx.CommitAsync();
        public Task RollbackAsync() => _tx.RollbackAsync();
        public void Dispose() => _tx.Dispose();
    }
}
