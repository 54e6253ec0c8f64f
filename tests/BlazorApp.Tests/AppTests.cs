using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BlazorApp.Tests;

// The app's services as Program registers them, with MudBlazor's JavaScript calls answered loosely;
// disposed asynchronously, as MudBlazor's services ask.
public abstract class AppTestContext : BunitContext, IAsyncLifetime
{
	protected AppTestContext()
	{
		// Loose mode answers JavaScript calls nobody set up with defaults instead of failing, and
		// MudBlazor makes many such calls.
		JSInterop.Mode = JSRuntimeMode.Loose;
		Program.AddServices(Services, "http://localhost/");
	}

	// The app, as Program's root component, opened at a route.
	protected IRenderedComponent<App> Open(string route)
	{
		// Navigate first so the router inside App renders this route's page.
		Services.GetRequiredService<NavigationManager>().NavigateTo(route);
		return Render<App>();
	}

	Task IAsyncLifetime.InitializeAsync() => Task.CompletedTask;

	Task IAsyncLifetime.DisposeAsync() => DisposeAsync().AsTask();
}

public class AppTests : AppTestContext
{
	[Theory]
	[InlineData("validate", "Validation MudBlazor")]
	[InlineData("jquerydatatables", "jquery Datatables")]
	public void App_reaches_each_page_by_its_route(string route, string heading)
	{
		var app = Open(route);

		// Find throws if there is no h3; the first h3 must carry the page heading.
		Assert.Equal(heading, app.Find("h3").TextContent);
	}
}
