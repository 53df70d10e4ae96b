/*
 * Host components are rendered inside the plug-in's test context to check two things: that the
 * plug-in's menu entry leads through the router to the Exercici form, and that a signed-in role
 * outside the allowed list gets the not-authorized text instead of the form.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using MyApp.Host.Components;
using MyApp.Host.Components.Layout;
using Xunit;

namespace MyApp.Exercicis.Tests;

public class StartTests
{
    [Fact]
    public void MenuItemOpensTheExerciciForm()
    {
        using var ctx = new PluginTestContext();
        var layout = ctx.Render<MainLayout>();
        // Only the first menu link is taken and checked.
        var link = layout.WaitForElement("nav.menu a");
        Assert.Contains("Exercicis form", link.TextContent);

        // The test follows the link's href through the NavigationManager and then lets Routes pick
        // the page.
        ctx.Services.GetRequiredService<NavigationManager>().NavigateTo(link.GetAttribute("href"));
        var routes = ctx.Render<Routes>();
        routes.WaitForAssertion(() =>
        {
            Assert.NotNull(routes.Find("button[name=Guardar]"));
            Assert.NotNull(routes.Find("input[name=codi_spinedit]"));
        });
    }

    [Fact]
    public void RoleOutsideTheListIsRefused()
    {
        // The role Convidat is expected to fall outside the roles that may open the form.
        using var ctx = new PluginTestContext(rol: "Convidat");
        ctx.Services.GetRequiredService<NavigationManager>().NavigateTo("exercici_form");
        var routes = ctx.Render<Routes>();
        routes.WaitForAssertion(() => Assert.Contains("No autoritzat.", routes.Markup));
        Assert.Empty(routes.FindAll("input[name=codi_spinedit]"));
    }
}
