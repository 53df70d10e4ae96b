namespace MyApp.NavigationPlugin.Abstractions;

/// <summary>Dona els elements de menú d'un plug-in.</summary>
public interface INavigationPlugin
{
    Task<IReadOnlyList<NavigationItem>> GetNavigationItemsAsync();
}

/// <summary>Element de menú: secció, ordre dins la secció, text, adreça i icona.</summary>
public class NavigationItem
{
    public string Section { get; }
    public int Priority { get; }
    public string Text { get; }
    public string Uri { get; }
    public string IconCssClass { get; }

    public NavigationItem(string section, int priority, string text, string uri, string iconCssClass)
    {
        Section = section;
        Priority = priority;
        Text = text;
        Uri = uri;
        IconCssClass = iconCssClass;
    }
}
