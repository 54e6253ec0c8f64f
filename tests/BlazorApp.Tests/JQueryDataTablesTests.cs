/*
 * Checks, through bUnit's recorded JavaScript calls, how the jQuery DataTables page drives
 * DataTables2: the table is built with the default data file on first render, destroyed once
 * navigation leaves the page, and refreshed with a file chosen by the number typed.
 */
using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace BlazorApp.Tests;

public class JQueryDataTablesTests : AppTestContext
{
	[Fact]
	public void Table_is_built_on_first_render_and_destroyed_on_leaving()
	{
		Open("jquerydatatables");
		Assert.Equal("sample-data/weather.json", JSInterop.VerifyInvoke("DataTables2.buildDataTable").Arguments.Single());
		JSInterop.VerifyNotInvoke("DataTables2.destroyDataTable");

		Services.GetRequiredService<NavigationManager>().NavigateTo("validate");

		JSInterop.VerifyInvoke("DataTables2.destroyDataTable");
	}

	/// <summary>
	/// The last two rows mark the edge of a bracket: 20000 still maps to its own file, while 20001
	/// already picks the 40000 file.
	/// </summary>
	[Theory]
	[InlineData("5", "sample-data/weather.json")]
	[InlineData("1000", "sample-data/weather1000.json")]
	[InlineData("5000", "sample-data/weather5000.json")]
	[InlineData("10000", "sample-data/weather10000.json")]
	[InlineData("20000", "sample-data/weather20000.json")]
	[InlineData("20001", "sample-data/weather40000.json")]
	public void Refresh_loads_the_file_that_the_number_picks(string number, string url)
	{
		var app = Open("jquerydatatables");

		app.Find("input").Change(number);
		app.FindAll("button").Single(button => button.TextContent.Contains("読込件数 更新")).Click();

		Assert.Equal(url, JSInterop.VerifyInvoke("DataTables2.refreshDataTable").Arguments.Single());
	}
}
