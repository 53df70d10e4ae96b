// Stand-in for DevExpress.Blazor (not served here): event-argument, template-context and grid types, written from the plug-ins' calls.
namespace DevExpress.Blazor;

public class ToolbarItemClickEventArgs : EventArgs { }

public class PopupClosingEventArgs : EventArgs
{
    public bool Cancel { get; set; }
}

public interface IFormLayoutGroupInfo { }

public class GridCommandColumnHeaderTemplateContext { }

public class GridCommandColumnCellDisplayTemplateContext
{
    public GridCommandColumnCellDisplayTemplateContext(object dataItem) => DataItem = dataItem;

    public object DataItem { get; }
}

public interface IGrid
{
    IReadOnlyList<string> KeyFieldNames { get; }

    object GetDataItemValue(object dataItem, string fieldName);
}
