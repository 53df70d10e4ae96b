// Stand-in for DevExpress.Blazor (not served here): plain-HTML table grid over a queryable source, written from the plug-ins' calls.
using System.Collections;
using System.Globalization;
using DevExpress.Data.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

/// <summary>Grid: its columns register through a cascade; rows come from the source's queryable on each render.</summary>
public class DxGrid : ComponentBase, IGrid
{
    private readonly List<GridColumnBase> _columns = new();

    [Parameter] public object Data { get; set; }
    /// <summary>
    /// KeyFieldNames is never read in this stub, whereas DevExpress uses the key fields to identify
    /// data items.
    /// </summary>
    [Parameter] public IReadOnlyList<string> KeyFieldNames { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public RenderFragment Columns { get; set; }

    public object GetDataItemValue(object dataItem, string fieldName) =>
        dataItem == null || string.IsNullOrEmpty(fieldName) ? null : dataItem.GetType().GetProperty(fieldName)?.GetValue(dataItem);

    internal void AddColumn(GridColumnBase column)
    {
        _columns.Add(column);
        StateHasChanged();
    }

    internal void RemoveColumn(GridColumnBase column)
    {
        if (_columns.Remove(column))
            StateHasChanged();
    }

    internal void Refresh() => StateHasChanged();

    /// <summary>
    /// Only an EntityInstantFeedbackSource yields rows in this stub, and any other Data value, such
    /// as a plain list, shows an empty body. The DevExpress grid also binds ordinary IEnumerable
    /// collections.
    /// </summary>
    private List<object> GetRows() =>
        (Data as EntityInstantFeedbackSource)?.GetQueryable() is IEnumerable rows ? rows.Cast<object>().ToList() : new List<object>();

    private static string Format(object value, string format) => value switch
    {
        null => "",
        IFormattable formattable when !string.IsNullOrEmpty(format) => formattable.ToString(format, CultureInfo.CurrentCulture),
        _ => value.ToString(),
    };

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<DxGrid>>(0);
        builder.AddComponentParameter(1, "Value", this);
        builder.AddComponentParameter(2, "IsFixed", true);
        builder.AddComponentParameter(3, "ChildContent", Columns);
        builder.CloseComponent();

        builder.OpenElement(4, "table");
        builder.AddAttribute(5, "class", $"dx-grid {CssClass}".TrimEnd());

        builder.OpenElement(6, "thead");
        builder.OpenElement(7, "tr");
        foreach (var column in _columns)
        {
            builder.OpenElement(8, "th");
            builder.AddAttribute(9, "style", string.IsNullOrEmpty(column.Width) ? null : $"width: {column.Width}");
            if (column is DxGridCommandColumn command && command.HeaderTemplate != null)
                builder.AddContent(10, command.HeaderTemplate(new GridCommandColumnHeaderTemplateContext()));
            else if (column is DxGridDataColumn data)
                builder.AddContent(11, data.Caption);
            builder.CloseElement();
        }
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(12, "tbody");
        // Every row renders in one table with no pager, unlike the DevExpress grid, which splits
        // rows into pages by default.
        foreach (var row in GetRows())
        {
            builder.OpenElement(13, "tr");
            foreach (var column in _columns)
            {
                builder.OpenElement(14, "td");
                if (column is DxGridCommandColumn command && command.CellDisplayTemplate != null)
                    builder.AddContent(15, command.CellDisplayTemplate(new GridCommandColumnCellDisplayTemplateContext(row)));
                else if (column is DxGridDataColumn data)
                    builder.AddContent(16, Format(GetDataItemValue(row, data.FieldName), data.DisplayFormat));
                builder.CloseElement();
            }
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.CloseElement();
    }
}

/// <summary>What grid columns share: registration with the grid; they render nothing themselves.</summary>
public abstract class GridColumnBase : ComponentBase, IDisposable
{
    private bool _registered;
    private object _shownState;

    [CascadingParameter] protected DxGrid Grid { get; set; }

    [Parameter] public string Width { get; set; }

    /// <summary>The values the grid shows for this column; a change re-renders the grid.</summary>
    protected abstract object ShownState { get; }

    protected override void OnInitialized() => Grid?.AddColumn(this);

    protected override void OnParametersSet()
    {
        var state = ShownState;
        if (_registered && !Equals(state, _shownState))
            Grid?.Refresh();
        _registered = true;
        _shownState = state;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder) { }

    public void Dispose() => Grid?.RemoveColumn(this);
}

public class DxGridCommandColumn : GridColumnBase
{
    [Parameter] public RenderFragment<GridCommandColumnHeaderTemplateContext> HeaderTemplate { get; set; }
    [Parameter] public RenderFragment<GridCommandColumnCellDisplayTemplateContext> CellDisplayTemplate { get; set; }

    protected override object ShownState => Width;
}

public class DxGridDataColumn : GridColumnBase
{
    [Parameter] public string Caption { get; set; }
    [Parameter] public string FieldName { get; set; }
    [Parameter] public string DisplayFormat { get; set; }
    /// <summary>
    /// FilterRowEditorVisible is never read, because this stub draws no filter row at all.
    /// </summary>
    [Parameter] public bool FilterRowEditorVisible { get; set; }

    protected override object ShownState => (Caption, FieldName, Width, DisplayFormat);
}
