// Stand-in for DevExpress.Blazor (not served here): plain-HTML button, written from the plug-ins' calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DevExpress.Blazor;

/// <summary>
/// Renders a bare button with none of the theme classes DevExpress's DxButton adds.
/// </summary>
public class DxButton : ComponentBase
{
    [Parameter] public string Text { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> Click { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "button");
        builder.AddAttribute(1, "type", "button");
        builder.AddAttribute(2, "onclick", Click);
        builder.AddContent(3, Text);
        builder.CloseElement();
    }
}
