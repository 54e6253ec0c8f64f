/*
 * Checks the validation page's two forms. The MudBlazor form shows data-annotation messages on its
 * fields. The plain EditForm shows its length message and shares its model with the MudBlazor
 * form. Picking a variant in the select restyles every Mud field.
 */
using Bunit;
using MudBlazor;
using Xunit;

namespace BlazorApp.Tests;

public class ValidateTests : AppTestContext
{
	/// <summary>
	/// Finds the one text field with the given label; Single throws if none or several match.
	/// </summary>
	static IRenderedComponent<MudTextField<string>> MudField(IRenderedComponent<App> app, string label) =>
		app.FindComponents<MudTextField<string>>().Single(field => field.Instance.Label == label);

	[Fact]
	public void Mud_form_shows_the_annotation_message_for_an_invalid_email()
	{
		var app = Open("validate");

		MudField(app, "Email").Find("input").Change("x@");

		Assert.Contains("The Email field is not a valid e-mail address.", MudField(app, "Email").Markup);
	}

	[Fact]
	public void Edit_form_shows_the_length_message_and_shares_the_model_with_the_mud_form()
	{
		var app = Open("validate");

		app.Find("input.textbox").Change("ab");

		Assert.Equal("The field Name must be a string with a minimum length of 4 and a maximum length of 8.",
			app.Find(".validation-message").TextContent);
		Assert.Equal("ab", MudField(app, "Name").Find("input").GetAttribute("value"));
	}

	[Fact]
	public void Choosing_outlined_gives_the_mud_fields_the_outlined_variant()
	{
		var app = Open("validate");

		app.FindComponents<MudSelect<Variant>>().Single().Find("div.mud-input-control-input-container div").Click();
		app.FindAll(".mud-list-item").Single(item => item.TextContent.Trim() == "Outlined").Click();

		// Retries the assertions until they pass or time out, because the new variant may render
		// only after the click.
		app.WaitForAssertion(() =>
		{
			Assert.All(app.FindComponents<MudTextField<string>>(), field => Assert.Equal(Variant.Outlined, field.Instance.Variant));
			Assert.Equal(Variant.Outlined, app.FindComponent<MudDatePicker>().Instance.Variant);
		});
	}
}
