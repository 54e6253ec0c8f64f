/*
 * Renders a page that edits one order model in two forms and checks it against the data annotation
 * attributes on OrderModel. The first form is built from MudBlazor inputs inside a MudForm, and
 * the second from standard Blazor inputs inside an EditForm. BuildRenderTree lays out the page and
 * hands each form's child content to RenderMudFields or RenderDefaultFields, which call per-field
 * helpers that bind a value, a change callback and a field expression. Two selects at the top
 * write _margin and _variant, which the MudBlazor fields read on every render, so changing a
 * select restyles those inputs. Both forms bind the same model instance, so a value typed into one
 * shows up in the other after re-render.
 */
using System;
using System.Linq.Expressions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using MudBlazor.Utilities;
using System.ComponentModel.DataAnnotations;

namespace BlazorApp.Pages;

/// <summary>
/// The page is served at /validate, and its render tree is built by hand in BuildRenderTree rather
/// than from markup.
/// </summary>
[Route("/validate")]
public class Validate : ComponentBase
{
	/// <summary>
	/// MudForm, EditForm and every field binding use this one instance, so both forms show the same
	/// values.
	/// </summary>
	private OrderModel model = new OrderModel();
	/// <summary>
	/// These start as Text and Normal and change only through the two selects rendered in
	/// BuildRenderTree.
	/// </summary>
	private Variant _variant = Variant.Text;
	/// <summary>
	/// This is computed once at construction from MudBlazor's palette and passed only to the
	/// address fields.
	/// </summary>
	private string _style = $"background:{Colors.Blue.Lighten5};";
	private Margin _margin = Margin.Normal;

	/// <summary>
	/// Sequence numbers are fixed literals so the diff can match frames between renders. Each
	/// helper call sits in its own region, so the helper can number its frames from zero without
	/// clashing with the numbers used here.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<PageTitle>(0);
		builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, "Validation")));
		builder.CloseComponent();
		builder.AddMarkupContent(3, "\r\n\r\n");
		builder.OpenComponent<MudText>(4);
		builder.AddAttribute(5, "Typo", Typo.h3);
		builder.AddAttribute(6, "GutterBottom", true);
		builder.AddAttribute(7, "ChildContent", (RenderFragment)(heading => heading.AddContent(8, "Validation MudBlazor")));
		builder.CloseComponent();
		builder.AddMarkupContent(9, "\r\n");
		builder.OpenRegion(10);
		RenderCaption(builder, "This component demonstrates validate data.");
		builder.CloseRegion();
		builder.AddMarkupContent(11, "\r\n\r\n\r\n");
		builder.OpenRegion(12);
		RenderCaption(builder, "MudBlazor Component");
		builder.CloseRegion();
		builder.AddMarkupContent(13, "\r\n");
		builder.OpenElement(14, "div");
		builder.AddAttribute(15, "class", "d-inline-flex mt-1");
		builder.OpenRegion(16);
		// Here T is inferred as Margin. The lambda writes the chosen value back to _margin, and
		// the three values become the options in the order given.
		RenderSelect(builder, "Margin", _margin, value => _margin = value, Margin.None, Margin.Normal, Margin.Dense);
		builder.CloseRegion();
		builder.AddMarkupContent(17, "\r\n\t&nbsp;&nbsp;&nbsp;\r\n\t");
		builder.OpenComponent<MudSpacer>(18);
		builder.CloseComponent();
		builder.AddMarkupContent(19, "\r\n\t");
		builder.OpenRegion(20);
		RenderSelect(builder, "Variant", _variant, value => _variant = value, Variant.Text, Variant.Outlined, Variant.Filled);
		builder.CloseRegion();
		builder.CloseElement();
		builder.AddMarkupContent(21, "\r\n<br>\r\n<br>\r\n");
		builder.OpenComponent<MudForm>(22);
		builder.AddAttribute(23, "Model", model);
		// The method group converts to a RenderFragment, which MudForm renders with model as its
		// Model so the MudBlazor fields can validate against it.
		builder.AddAttribute(24, "ChildContent", (RenderFragment)RenderMudFields);
		builder.CloseComponent();
		builder.AddMarkupContent(25, "\r\n<br>\r\n<br>\r\n<br>\r\n");
		builder.OpenRegion(26);
		RenderCaption(builder, "Defalut Blazor Component");
		builder.CloseRegion();
		builder.AddMarkupContent(27, "\r\n");
		builder.OpenComponent<EditForm>(28);
		builder.AddAttribute(29, "Model", model);
		// The EditContext argument is ignored; the lambda just returns RenderDefaultFields as the
		// fragment, while EditForm builds its own context from model.
		builder.AddAttribute(30, "ChildContent", (RenderFragment<EditContext>)(context => RenderDefaultFields));
		builder.CloseComponent();
	}

	/// <summary>
	/// The method is static because it uses no instance state, and text is captured by the nested
	/// fragment.
	/// </summary>
	private static void RenderCaption(RenderTreeBuilder builder, string text)
	{
		builder.OpenComponent<MudText>(0);
		builder.AddAttribute(1, "Class", "mb-8");
		builder.AddAttribute(2, "ChildContent", (RenderFragment)(caption => caption.AddContent(3, text)));
		builder.CloseComponent();
	}

	private void RenderSelect<T>(RenderTreeBuilder builder, string label, T value, Action<T> setter, params T[] items)
	{
		builder.OpenComponent<MudSelect<T>>(0);
		builder.AddAttribute(1, "Label", label);
		// The margin is fixed at Dense instead of reading _margin, so the selects keep their size
		// when the margin choice changes.
		builder.AddAttribute(2, "Margin", Margin.Dense);
		builder.AddAttribute(3, "Dense", true);
		builder.AddAttribute(4, "AnchorOrigin", Origin.BottomCenter);
		builder.AddAttribute(5, "Value", value);
		// Creating the callback with this as receiver makes the component re-render after setter
		// runs, which is how a new choice reaches the field helpers.
		builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<T>(this, setter));
		builder.AddAttribute(7, "ChildContent", (RenderFragment)(options =>
		{
			for (var index = 0; index < items.Length; index++)
			{
				// A separator goes only between options, so three items give two separators.
				// Reusing sequence numbers 8 to 10 in the loop works because every iteration emits
				// frames of the same shape.
				if (index > 0)
				{
					options.AddMarkupContent(8, "\r\n\t\t");
				}
				options.OpenComponent<MudSelectItem<T>>(9);
				options.AddAttribute(10, "Value", items[index]);
				options.CloseComponent();
			}
		}));
		builder.CloseComponent();
	}

	/// <summary>
	/// The fields are laid out in three rows: name and date, then email and phone, then zip code
	/// and two address lines, which get the _style background.
	/// </summary>
	private void RenderMudFields(RenderTreeBuilder builder)
	{
		builder.OpenElement(0, "div");
		builder.AddAttribute(1, "class", "d-inline-flex mt-1");
		builder.OpenRegion(2);
		RenderMudTextField(builder, () => model.Name, "Name", "Name *", model.Name, value => model.Name = value, null);
		builder.CloseRegion();
		builder.AddMarkupContent(3, "\r\n\t\t&nbsp;&nbsp;&nbsp;\r\n\t\t");
		builder.OpenComponent<MudDatePicker>(4);
		// The For expression lets MudDatePicker find the Required attribute on Date and show its
		// message.
		builder.AddAttribute(5, "For", (Expression<Func<DateTime?>>)(() => model.Date));
		builder.AddAttribute(6, "Placeholder", "Date");
		builder.AddAttribute(7, "Label", "Date");
		builder.AddAttribute(8, "Editable", true);
		builder.AddAttribute(9, "ShowToolbar", false);
		builder.AddAttribute(10, "DisplayMonths", 2);
		builder.AddAttribute(11, "Variant", _variant);
		builder.AddAttribute(12, "Margin", _margin);
		builder.AddAttribute(13, "Date", model.Date);
		// Date and DateChanged form a two-way binding. Clearing the picker stores null, which
		// Required then rejects.
		builder.AddAttribute(14, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => model.Date = value));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\r\n\t");
		builder.OpenElement(16, "div");
		builder.AddAttribute(17, "class", "d-inline-flex mt-1");
		builder.OpenRegion(18);
		RenderMudTextField(builder, () => model.Email, "Email", "Email *", model.Email, value => model.Email = value, null);
		builder.CloseRegion();
		builder.AddMarkupContent(19, "\r\n\t  &nbsp;&nbsp;&nbsp;\r\n\t\t");
		builder.OpenRegion(20);
		RenderMudTextField(builder, () => model.Phone, "Phone", "Phone *", model.Phone, value => model.Phone = value, null);
		builder.CloseRegion();
		builder.CloseElement();
		builder.AddMarkupContent(21, "\r\n\t");
		builder.OpenElement(22, "div");
		builder.AddAttribute(23, "class", "d-inline-flex mt-1");
		builder.OpenRegion(24);
		RenderMudTextField(builder, () => model.Address.ZipCode, "ZipCode", "ZipCode", model.Address.ZipCode, value => model.Address.ZipCode = value, _style);
		builder.CloseRegion();
		builder.AddMarkupContent(25, "\r\n\t\t&nbsp;&nbsp;&nbsp;\r\n\t\t");
		builder.OpenRegion(26);
		RenderMudTextField(builder, () => model.Address.Address1, "Address1", "Address1", model.Address.Address1, value => model.Address.Address1 = value, _style);
		builder.CloseRegion();
		builder.AddMarkupContent(27, "\r\n\t\t&nbsp;&nbsp;&nbsp;\r\n\t\t");
		builder.OpenRegion(28);
		RenderMudTextField(builder, () => model.Address.Address2, "Address2", "Address2", model.Address.Address2, value => model.Address.Address2 = value, _style);
		builder.CloseRegion();
		builder.CloseElement();
	}

	/// <summary>
	/// The caller must pass field, value and setter for the same property; otherwise messages
	/// attach to a different property than the one being edited.
	/// </summary>
	private void RenderMudTextField(RenderTreeBuilder builder, Expression<Func<string>> field, string label, string placeholder, string value, Action<string> setter, string? style)
	{
		builder.OpenComponent<MudTextField<string>>(0);
		builder.AddAttribute(1, "For", field);
		builder.AddAttribute(2, "Label", label);
		builder.AddAttribute(3, "Placeholder", placeholder);
		builder.AddAttribute(4, "Variant", _variant);
		builder.AddAttribute(5, "Margin", _margin);
		// A null style adds no Style attribute at all, so the field keeps its default look and
		// sequence 6 is simply absent from that render.
		if (style != null)
		{
			builder.AddAttribute(6, "Style", style);
		}
		builder.AddAttribute(7, "Text", value);
		builder.AddAttribute(8, "TextChanged", EventCallback.Factory.Create<string>(this, setter));
		builder.CloseComponent();
	}

	private void RenderDefaultFields(RenderTreeBuilder builder)
	{
		// The validator has to sit inside EditForm so it can attach to the cascaded EditContext
		// and run the OrderModel attributes as fields change.
		builder.OpenComponent<DataAnnotationsValidator>(0);
		builder.CloseComponent();
		builder.AddMarkupContent(1, "\r\n\t");
		builder.OpenRegion(2);
		RenderInputText(builder, "Name", () => model.Name, model.Name, value => model.Name = value);
		builder.CloseRegion();
		builder.AddMarkupContent(3, "\r\n\t<br>\r\n\t");
		builder.OpenElement(4, "div");
		builder.AddMarkupContent(5, "\r\n\t\tDate ");
		builder.AddMarkupContent(6, "<font color=\"red\">*</font> :\r\n\t\t");
		builder.OpenComponent<InputDate<DateTime?>>(7);
		builder.AddAttribute(8, "class", "textbox");
		builder.AddAttribute(9, "Value", model.Date);
		builder.AddAttribute(10, "ValueChanged", EventCallback.Factory.Create<DateTime?>(this, value => model.Date = value));
		// ValueExpression tells EditContext which model property this input edits, and the
		// ValidationMessage below uses the same expression to pick that property's messages.
		builder.AddAttribute(11, "ValueExpression", (Expression<Func<DateTime?>>)(() => model.Date));
		builder.CloseComponent();
		builder.AddMarkupContent(12, "\r\n\t\t");
		builder.OpenComponent<ValidationMessage<DateTime?>>(13);
		builder.AddAttribute(14, "For", (Expression<Func<DateTime?>>)(() => model.Date));
		builder.CloseComponent();
		builder.CloseElement();
		builder.AddMarkupContent(15, "\r\n\t<br>\r\n\t");
		builder.OpenRegion(16);
		RenderInputText(builder, "Email", () => model.Email, model.Email, value => model.Email = value);
		builder.CloseRegion();
		builder.AddMarkupContent(17, "\r\n\t<br>\r\n\t");
		builder.OpenRegion(18);
		RenderInputText(builder, "Phone", () => model.Phone, model.Phone, value => model.Phone = value);
		builder.CloseRegion();
		builder.AddMarkupContent(19, "\r\n\t<br>\r\n\t");
		builder.OpenRegion(20);
		RenderInputText(builder, "ZipCode", () => model.Address.ZipCode, model.Address.ZipCode, value => model.Address.ZipCode = value);
		builder.CloseRegion();
		builder.AddMarkupContent(21, "\r\n\t<br>\r\n\t");
		builder.OpenRegion(22);
		RenderInputText(builder, "Address1", () => model.Address.Address1, model.Address.Address1, value => model.Address.Address1 = value);
		builder.CloseRegion();
		builder.AddMarkupContent(23, "\r\n\t<br>\r\n\t");
		builder.OpenRegion(24);
		RenderInputText(builder, "Address2", () => model.Address.Address2, model.Address.Address2, value => model.Address.Address2 = value);
		builder.CloseRegion();
	}

	/// <summary>
	/// Each field is wrapped in a div holding the caption, a red asterisk, an InputText styled as
	/// textbox, and its validation message. The same field expression feeds both ValueExpression
	/// and For.
	/// </summary>
	private void RenderInputText(RenderTreeBuilder builder, string caption, Expression<Func<string>> field, string value, Action<string> setter)
	{
		builder.OpenElement(0, "div");
		builder.AddMarkupContent(1, $"\r\n\t\t{caption} ");
		builder.AddMarkupContent(2, "<font color=\"red\">*</font> :\r\n\t\t");
		builder.OpenComponent<InputText>(3);
		builder.AddAttribute(4, "class", "textbox");
		builder.AddAttribute(5, "Value", value);
		builder.AddAttribute(6, "ValueChanged", EventCallback.Factory.Create<string>(this, setter));
		builder.AddAttribute(7, "ValueExpression", field);
		builder.CloseComponent();
		builder.AddMarkupContent(8, " \r\n\t\t");
		builder.OpenComponent<ValidationMessage<string>>(9);
		builder.AddAttribute(10, "For", field);
		builder.CloseComponent();
		builder.CloseElement();
	}

	/// <summary>
	/// Both forms validate against this class.
	/// </summary>
	public class OrderModel
	{
		/// <summary>
		/// Date is nullable so an unset date stays null, which Required rejects; the date inputs
		/// therefore start empty and invalid.
		/// </summary>
		[Required]
		public DateTime? Date { get; set; }

		/// <summary>
		/// Required rejects the default empty string. The length rule allows 4 to 8 characters, so
		/// "Bob" (3) fails, "Robert" (6) passes and "Alexandra" (9) fails.
		/// </summary>
		[Required]
		[StringLength(8, MinimumLength = 4)]
		public string Name { get; set; } = "";

		[Required]
		[EmailAddress]
		public string Email { get; set; } = "";

		/// <summary>
		/// Required catches an empty value, and the Phone attribute checks the format once
		/// something is entered.
		/// </summary>
		[Required]
		[Phone]
		public string Phone { get; set; } = "";

		/// <summary>
		/// Address starts as a new instance so the model.Address.* lambdas in the render code never
		/// dereference null on first render.
		/// </summary>
		public AddressModel Address { get; set; } = new AddressModel();

		public class AddressModel
		{
			/// <summary>
			/// Each address string starts empty, so Required flags it until the user types
			/// something.
			/// </summary>
			[Required]
			public string ZipCode { get; set; } = "";

			[Required]
			public string Address1 { get; set; } = "";

			[Required]
			public string Address2 { get; set; } = "";

			[Required]
			public string Address3 { get; set; } = "";
		}
	}
}
