// Stand-in for DevExpress.Blazor (not served here): plain-HTML tab pages, written from the plug-ins' calls.
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DevExpress.Blazor;

/// <summary>Tab strip: its child pages register through a cascade; only the active page renders its content.</summary>
public class DxFormLayoutTabPages : ComponentBase
{
    private readonly List<DxFormLayoutTabPage> _pages = new();
    private int _activeIndex;
    private int? _lastActiveTabIndex;

    /// <summary>
    /// RenderMode is never read in this stub, so only the active page ever renders its content.
    /// DevExpress instead loads every tab's content up front under TabsRenderMode.AllTabs.
    /// </summary>
    [Parameter] public TabsRenderMode RenderMode { get; set; }
    [Parameter] public int ActiveTabIndex { get; set; }
    [Parameter] public EventCallback<int> ActiveTabIndexChanged { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    internal bool IsActive(DxFormLayoutTabPage page) => _pages.IndexOf(page) == _activeIndex;

    internal void Register(DxFormLayoutTabPage page)
    {
        _pages.Add(page);
        StateHasChanged();
    }

    internal void Unregister(DxFormLayoutTabPage page)
    {
        if (_pages.Remove(page))
        {
            StateHasChanged();
            RefreshPages();
        }
    }

    internal void Refresh() => StateHasChanged();

    protected override void OnParametersSet()
    {
        // Follow the parameter only when it changes, so a caller that doesn't bind it back keeps the user's choice.
        if (_lastActiveTabIndex != ActiveTabIndex)
        {
            _lastActiveTabIndex = ActiveTabIndex;
            _activeIndex = ActiveTabIndex;
            RefreshPages();
        }
    }

    private async Task SelectAsync(int index)
    {
        if (index == _activeIndex)
            return;
        _activeIndex = index;
        RefreshPages();
        await ActiveTabIndexChanged.InvokeAsync(index);
    }

    private void RefreshPages()
    {
        foreach (var page in _pages)
            page.Refresh();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "dx-tabs");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "role", "tablist");
        for (var i = 0; i < _pages.Count; i++)
        {
            var page = _pages[i];
            if (!page.Visible)
                continue;
            var index = i;
            var active = index == _activeIndex;
            builder.OpenElement(4, "button");
            builder.SetKey(page);
            builder.AddAttribute(5, "type", "button");
            builder.AddAttribute(6, "role", "tab");
            builder.AddAttribute(7, "id", page.Id == null ? null : $"{page.Id}-header");
            builder.AddAttribute(8, "class", active ? "dx-tab active" : "dx-tab");
            builder.AddAttribute(9, "aria-selected", active ? "true" : "false");
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create(this, () => SelectAsync(index)));
            builder.AddContent(11, page.Caption);
            builder.CloseElement();
        }
        builder.CloseElement();

        builder.OpenComponent<CascadingValue<DxFormLayoutTabPages>>(12);
        builder.AddComponentParameter(13, "Value", this);
        builder.AddComponentParameter(14, "IsFixed", true);
        builder.AddComponentParameter(15, "ChildContent", ChildContent);
        builder.CloseComponent();

        builder.CloseElement();
    }
}

public class DxFormLayoutTabPage : ComponentBase, IDisposable
{
    private (string, string, bool)? _shownState;

    [CascadingParameter] protected DxFormLayoutTabPages Parent { get; set; }

    [Parameter] public string Id { get; set; }
    [Parameter] public string Caption { get; set; }
    [Parameter] public bool Visible { get; set; } = true;
    /// <summary>
    /// ColSpanMd is never read in this stub, so the page takes no column span, unlike DevExpress,
    /// where it sets the item's width in the form layout grid.
    /// </summary>
    [Parameter] public int ColSpanMd { get; set; }
    [Parameter] public RenderFragment ChildContent { get; set; }

    internal void Refresh() => StateHasChanged();

    protected override void OnInitialized() => Parent?.Register(this);

    protected override void OnParametersSet()
    {
        // The parent draws this page's header: re-render it only when what it shows has changed (no render loop).
        var state = (Id, Caption, Visible);
        if (_shownState != null && _shownState != state)
            Parent?.Refresh();
        _shownState = state;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (!Visible || (Parent != null && !Parent.IsActive(this)))
            return;
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "role", "tabpanel");
        builder.AddAttribute(2, "id", Id);
        builder.AddContent(3, ChildContent);
        builder.CloseElement();
    }

    public void Dispose() => Parent?.Unregister(this);
}
