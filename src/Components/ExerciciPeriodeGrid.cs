/*
 * Renders the grid of an exercise's periods with hand-written render tree code, all driven by
 * Controller state. Nothing renders until Controller and its RootModel are set. After that, a
 * loading panel wraps a vertical stack holding the grid and, when the controller asks for it, a
 * popup form for one period; the panel is visible while the controller reports that the grid is
 * loading. The grid's data, key fields and captions come from the controller, and the grid
 * instance is stored back on the controller. Edit clicks and form closing are routed to controller
 * methods.
 */
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MyApp.BlazorComponents;
namespace MyApp.Exercicis.StdFormPlugin.Components;

/// <summary>
/// Grid d'ExerciciPeriode
/// </summary>
public class ExerciciPeriodeGrid : ExerciciPeriodeGridBase
{
    /// <summary>
    /// Static and empty, so the command column header shows nothing and no new fragment is built on
    /// each render.
    /// </summary>
    private static readonly RenderFragment<GridCommandColumnHeaderTemplateContext> EmptyHeaderTemplate = _ => _ => { };

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        if (Controller is not null && Controller.RootModel is not null)
        {
            // Sequence numbers are fixed per call site and unique across the component, which
            // Blazor's diffing relies on. Gaps in the numbering are allowed.
            __builder.OpenComponent<DxLoadingPanel>(0);
            __builder.AddComponentParameter(1, "Visible", Controller.IsLoadingGrid);
            __builder.AddComponentParameter(2, "Text", Controller.BuscarTrad("Carregant..."));
            __builder.AddComponentParameter(3, "CssClass", "w-100 h-75");
            // Passed as the panel's ChildContent fragment, so DxLoadingPanel renders the stack
            // layout as its content.
            __builder.AddAttribute(4, "ChildContent", (RenderFragment)BuildStackLayout);
            __builder.CloseComponent();
        }
    }

    private void BuildStackLayout(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DxStackLayout>(5);
        builder.AddComponentParameter(6, "CssClass", "w-100");
        builder.AddComponentParameter(7, "Orientation", Orientation.Vertical);
        builder.AddAttribute(8, "Items", (RenderFragment)BuildItems);
        builder.CloseComponent();
    }

    private void BuildItems(RenderTreeBuilder builder)
    {
        builder.OpenComponent<AdsGrid>(9);
        builder.AddComponentParameter(10, "Data", Controller.DataSource);
        builder.AddComponentParameter(11, "KeyFieldNames", Controller.KeyFieldNames);
        builder.AddComponentParameter(12, "CssClass", "mt-1");
        builder.AddAttribute(13, "Columns", (RenderFragment)BuildColumns);
        // After rendering, Blazor hands back the grid instance, and the controller keeps it in
        // GridRef for direct calls.
        builder.AddComponentReferenceCapture(52, value => Controller.GridRef = (AdsGrid)value);
        builder.CloseComponent();

        // The form is in the tree only while ShowPopupForm is true. It is therefore created fresh
        // each time it opens and removed when it closes.
        if (Controller.ShowPopupForm)
        {
            builder.OpenComponent<ExerciciPeriodeForm>(53);
            builder.AddComponentParameter(54, "RootModel", Controller.RootModel);
            builder.AddComponentParameter(55, "Pkeys", Controller.PKeys);
            builder.AddComponentParameter(56, "PopupFormAction", Controller.PopupFormAction);
            builder.AddComponentParameter(57, "OnFormIsClosing", EventCallback.Factory.Create(this, Controller.PopupFormIsClosedAsync));
            builder.CloseComponent();
        }
    }

    private void BuildColumns(RenderTreeBuilder builder)
    {
        builder.OpenComponent<DxGridCommandColumn>(14);
        builder.AddComponentParameter(15, "Width", "110px");
        builder.AddAttribute(16, "HeaderTemplate", EmptyHeaderTemplate);
        builder.AddAttribute(17, "CellDisplayTemplate", (RenderFragment<GridCommandColumnCellDisplayTemplateContext>)BuildEditCell);
        builder.CloseComponent();

        builder.OpenComponent<DxGridDataColumn>(26);
        builder.AddComponentParameter(27, "Caption", Controller.BuscarTrad("Periode"));
        builder.AddComponentParameter(28, "FieldName", "CodiPeriode");
        builder.AddComponentParameter(29, "Width", "10%");
        builder.CloseComponent();

        builder.OpenComponent<DxGridDataColumn>(31);
        builder.AddComponentParameter(32, "Caption", Controller.BuscarTrad("Data inici"));
        builder.AddComponentParameter(33, "FieldName", "DataInici");
        builder.AddComponentParameter(34, "Width", "10%");
        // Dates show as a two-digit day, a two-digit month and a four-digit year, separated by
        // slashes.
        builder.AddComponentParameter(35, "DisplayFormat", "dd/MM/yyyy");
        builder.CloseComponent();

        builder.OpenComponent<DxGridDataColumn>(37);
        builder.AddComponentParameter(38, "Caption", Controller.BuscarTrad("Data fi"));
        builder.AddComponentParameter(39, "FieldName", "DataFi");
        builder.AddComponentParameter(40, "Width", "10%");
        builder.AddComponentParameter(41, "DisplayFormat", "dd/MM/yyyy");
        builder.CloseComponent();

        builder.OpenComponent<DxGridDataColumn>(43);
        builder.AddComponentParameter(44, "Caption", Controller.BuscarTrad("Tancat"));
        builder.AddComponentParameter(45, "FieldName", "Tancat");
        builder.AddComponentParameter(46, "Width", "10%");
        builder.AddComponentParameter(47, "FilterRowEditorVisible", false);
        builder.CloseComponent();

        // Binds no field and has no caption; it only takes up width beside the 10% columns.
        builder.OpenComponent<DxGridDataColumn>(49);
        builder.AddComponentParameter(50, "Width", "100%");
        builder.AddComponentParameter(51, "FilterRowEditorVisible", false);
        builder.CloseComponent();
    }

    private RenderFragment BuildEditCell(GridCommandColumnCellDisplayTemplateContext context) => builder =>
    {
        // Checked for each cell at render time, so rows show no edit link when the controller
        // denies editing.
        if (Controller.CanModificarRecord())
        {
            builder.OpenElement(18, "a");
            builder.AddAttribute(19, "name", "tt-edit-model");
            builder.AddAttribute(20, "class", "btn-sm");
            // Each cell's lambda captures its own context, so the click edits that row's DataItem.
            builder.AddAttribute(21, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await Controller.ModificarModelAsync(context.DataItem)));
            builder.AddAttribute(22, "title", Controller.BuscarTrad("Editar"));
            // javascript:void(0) keeps the anchor from navigating, leaving the onclick handler to
            // do the work.
            builder.AddAttribute(23, "href", "javascript:void(0);");
            builder.AddMarkupContent(24, "<i class=\"fa-solid fa-pen fa-lg ads-icon\"></i>");
            builder.CloseElement();
        }
    };
}
