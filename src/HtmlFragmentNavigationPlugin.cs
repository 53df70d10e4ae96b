/*
 * Navigation plugin that always returns the same single-entry menu list, built once in the
 * constructor.
 */
using MyApp.NavigationPlugin.Abstractions;

namespace MyApp.Exercicis.StdFormPlugin;

public sealed class HtmlFragmentNavigationPlugin : INavigationPlugin
{
    #region - - - Properties - - -
    private readonly IReadOnlyList<NavigationItem> _navigationItems;
    #endregion

    #region - - - Constructors - - -

    public HtmlFragmentNavigationPlugin()
    {
        // The uri must match the route of the page it links to; priority 0 orders this entry
        // within the UTILITATS section.
        _navigationItems = new[] { new NavigationItem(section: "UTILITATS", priority: 0, text: "Exercicis form", uri: "exercici_form",
            iconCssClass: "fa-solid fa-gears ads-icon")
        };
    }
    #endregion

    #region - - - Methods - - -

    public Task<IReadOnlyList<NavigationItem>> GetNavigationItemsAsync() => Task.FromResult(_navigationItems);
    #endregion
}
