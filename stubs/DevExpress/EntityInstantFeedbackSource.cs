// Stand-in for DevExpress.Data.Linq (not served here): a data source that hands the grid the caller's queryable, written from the plug-ins' calls.
namespace DevExpress.Data.Linq;

public class GetQueryableEventArgs : EventArgs
{
    public string KeyExpression { get; set; }
    public IQueryable QueryableSource { get; set; }
}

public class EntityInstantFeedbackSource : IDisposable
{
    private Action<GetQueryableEventArgs> _getQueryable;

    public EntityInstantFeedbackSource(Action<GetQueryableEventArgs> getQueryable) => _getQueryable = getQueryable;

    /// <summary>Asks the caller for the queryable afresh (so each grid render sees current data).</summary>
    public IQueryable GetQueryable()
    {
        var args = new GetQueryableEventArgs();
        _getQueryable?.Invoke(args);
        return args.QueryableSource;
    }

    /// <summary>Lets go of the caller's queryable: a disposed source hands the grid no rows.</summary>
    public void Dispose() => _getQueryable = null;
}
