/*
 * Starts the WebAssembly app: mounts App at #app and HeadOutlet after head, registers services
 * through the shared AddServices, then runs the host.
 */
using BlazorApp;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using MudBlazor.Services;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");
Program.AddServices(builder.Services, builder.HostEnvironment.BaseAddress);

await builder.Build().RunAsync();

public partial class Program
{
	// The services of the app, shared with the tests.
	public static void AddServices(IServiceCollection services, string baseAddress)
	{
		// Relative request paths resolve against the app's base address.
		services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(baseAddress) });
		services.AddMudServices();
	}
}
