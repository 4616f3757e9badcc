/*
 * Routes requests to the page components in this assembly, rendering each matched page inside
 * MainLayout unless the page names its own layout.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using PrintingService.Client.Shared;

namespace PrintingService.Client;

public class Routes : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddAttribute(1, "AppAssembly", typeof(Routes).Assembly);
        // Only the Found case is given; its fragment hands the matched route data on to RouteView.
        builder.AddAttribute(2, "Found", (RenderFragment<RouteData>)(routeData => route =>
        {
            route.OpenComponent<RouteView>(3);
            route.AddAttribute(4, "RouteData", routeData);
            route.AddAttribute(5, "DefaultLayout", typeof(MainLayout));
            route.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
