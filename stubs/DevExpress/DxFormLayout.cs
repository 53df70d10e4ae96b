// Stand-in for DevExpress.Blazor (not served here): plain-HTML form layout and group, written from the plug-ins' calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

public class DxFormLayout : ComponentBase
{
    [Parameter] public CaptionPosition CaptionPosition { get; set; }
    [Parameter] public string CssClass { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", $"dx-form-layout dx-caption-{CaptionPosition.ToString().ToLowerInvariant()} {CssClass}".TrimEnd());
        builder.AddContent(2, ChildContent);
        builder.CloseElement();
    }
}

/// <summary>A group of layout items; it is itself the <see cref="IFormLayoutGroupInfo"/> handed to its header template.</summary>
public class DxFormLayoutGroup : ComponentBase, IFormLayoutGroupInfo
{
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public RenderFragment<IFormLayoutGroupInfo> HeaderTemplate { get; set; }
    [Parameter] public RenderFragment Items { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dx-form-group");
        if (HeaderTemplate != null)
        {
            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "dx-form-group-header");
            builder.AddContent(4, HeaderTemplate(this));
            builder.CloseElement();
        }
        builder.AddContent(5, Items);
        builder.CloseElement();
    }
}
