/*
 * Builds a modal editor for one period line (code, start date, end date and a closed flag) by
 * writing the Blazor render tree by hand instead of using Razor markup. All state, translations
 * and actions come from Controller, which the base class supplies. BuildRenderTree emits a style
 * override and then, when Controller and its models exist, an edit popup and a confirm-close
 * popup. Inside the edit popup the fragments nest from loading panel to EditForm to form layout,
 * then to a single tab holding four editors, followed by a toolbar and a validation flyout. Each
 * editor reads from and writes straight into Controller.EditModel.
 */
using System;
using System.Linq.Expressions;
using Blazored.FluentValidation;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using MyApp.BlazorComponents;
using MyApp.BlazorComponents.DialogsWindows;
using MyApp.BlazorComponents.Navigation;

namespace MyApp.Exercicis.StdFormPlugin.Components
{
    /// <summary>
    /// The nested builder methods read Controller and Controller.EditModel without null checks.
    /// This relies on them being reached only as child content of the popup, which BuildRenderTree
    /// renders only after its guard passes.
    /// </summary>
    public class ExerciciPeriodeForm : ExerciciPeriodeFormBase
    {
        /// <summary>
        /// A raw style block that caps the DevExpress modal popup at 600px wide. It is a
        /// document-level style tag, so while this component is rendered it applies to every
        /// element matching the selector, not just this popup.
        /// </summary>
        private const string PopupStyle =
            "<style>\r\n    .dxbl-modal > .dxbl-modal-root > .dxbl-popup {\r\n        max-width: 600px !important;\r\n    }\r\n</style>";

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The style is added before the guard, so it is emitted even on renders that produce
            // no popup.
            builder.AddMarkupContent(0, PopupStyle);

            // Nothing but the style renders until Controller has both an edit model and a root
            // model. Every fragment below dereferences EditModel, so this guard is what keeps them
            // from throwing.
            if (Controller != null && Controller.EditModel != null && Controller.RootModel != null)
            {
                // Sequence numbers must stay constant for each source position so Blazor can diff
                // renders. Each RenderFragment method has its own frame sequence, which is why the
                // numbering restarts at 0 in every builder method.
                builder.OpenComponent<AdsFormPopup>(1);
                builder.AddComponentParameter(2, "Visible", Controller.GetPopupVisible());
                builder.AddComponentParameter(3, "HeaderText", Controller.BuscarTrad("Línia de periode"));
                builder.AddComponentParameter(4, "OnClosing", EventCallback.Factory.Create<PopupClosingEventArgs>(this, Controller.PopupClosingAsync));
                // The popup's save callback and the EditForm's OnValidSubmit both bind a method
                // named HandleValidSubmitAsync. The bool and EditContext type arguments decide
                // which overload each one is bound to.
                builder.AddComponentParameter(5, "OnSaving", EventCallback.Factory.Create<bool>(this, Controller.HandleValidSubmitAsync));
                builder.AddComponentParameter(6, "ChildContent", (RenderFragment)BuildPopupContent);
                builder.CloseComponent();

                // A separate confirmation popup whose visibility comes from GetTancarPopupVisible.
                // Its primary and secondary buttons route to OnAcceptTancarAsync and
                // OnRejectTancarAsync, so the controller decides whether the editor actually
                // closes.
                builder.OpenComponent<AdsMessagePopup>(7);
                builder.AddComponentParameter(8, "Visible", Controller.GetTancarPopupVisible());
                builder.AddComponentParameter(9, "HeaderText", Controller.BuscarTrad("Tancar"));
                builder.AddComponentParameter(10, "BodyText", Controller.BuscarTrad("Hi han canvis sense guardar, està segur que vol sortir?"));
                builder.AddComponentParameter(11, "PrimaryText", Controller.BuscarTrad("Si"));
                builder.AddComponentParameter(12, "SecondaryText", Controller.BuscarTrad("No"));
                builder.AddComponentParameter(13, "OnClickPrimary", EventCallback.Factory.Create<bool>(this, Controller.OnAcceptTancarAsync));
                builder.AddComponentParameter(14, "OnClickSecondary", EventCallback.Factory.Create<bool>(this, Controller.OnRejectTancarAsync));
                builder.CloseComponent();
            }
        }

        private void BuildPopupContent(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "m-1");

            builder.OpenComponent<DxLoadingPanel>(2);
            builder.AddComponentParameter(3, "Visible", Controller.IsLoadingForm);
            builder.AddComponentParameter(4, "Text", Controller.BuscarTrad("Carregant"));
            builder.AddComponentParameter(5, "CssClass", "w-100 h-75");
            // With IsContentVisible false, the form is hidden rather than dimmed while
            // IsLoadingForm is true.
            builder.AddComponentParameter(6, "IsContentVisible", false);
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment)BuildEditForm);
            builder.CloseComponent();

            builder.CloseElement();
        }

        private void BuildEditForm(RenderTreeBuilder builder)
        {
            builder.OpenComponent<EditForm>(0);
            builder.AddComponentParameter(1, "name", "exerciciperiode_form");
            builder.AddComponentParameter(2, "Model", Controller.EditModel);
            // Submission is validated against Controller.EditModel. Depending on the validation
            // result, the EditForm calls either the valid or the invalid handler; it never calls
            // both for one submit.
            builder.AddComponentParameter(3, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, Controller.HandleValidSubmitAsync));
            builder.AddComponentParameter(4, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, Controller.HandleInvalidSubmitAsync));
            // The cascaded EditContext is ignored. The lambda simply returns the BuildEditFormBody
            // method group as a plain RenderFragment.
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment<EditContext>)(editContext => BuildEditFormBody));
            builder.CloseComponent();
        }

        private void BuildEditFormBody(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxFormLayout>(0);
            builder.AddComponentParameter(1, "CaptionPosition", CaptionPosition.Vertical);
            builder.AddComponentParameter(2, "CssClass", "w-100");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)BuildFormLayout);
            builder.CloseComponent();

            builder.OpenComponent<AdsPopupToolbar>(4);
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildToolbar);
            builder.CloseComponent();

            // The flyout shows a ValidationSummary of the current EditContext messages. Because it
            // is rendered inside the EditForm, the summary receives that context by cascade. Open
            // state lives in Controller.IsValidationFlyoutOpen, and closing notifies
            // TancarValidationFlyout.
            builder.OpenComponent<ValidationFlyout>(6);
            builder.AddComponentParameter(7, "IsOpen", Controller.IsValidationFlyoutOpen);
            // Untyped factory overload: this produces a parameterless EventCallback.
            builder.AddComponentParameter(8, "FlyoutIsClosed", EventCallback.Factory.Create(this, Controller.TancarValidationFlyout));
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(summaryBuilder =>
            {
                summaryBuilder.OpenComponent<ValidationSummary>(0);
                summaryBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFormLayout(RenderTreeBuilder builder)
        {
            // The validator sits inside the EditForm so it attaches to the cascaded EditContext.
            // With DisableAssemblyScanning true, Blazored.FluentValidation does not scan
            // assemblies to find a validator for the model type.
            builder.OpenComponent<FluentValidationValidator>(0);
            builder.AddComponentParameter(1, "DisableAssemblyScanning", true);
            builder.CloseComponent();

            builder.OpenComponent<DxFormLayoutTabPages>(2);
            builder.AddComponentParameter(3, "ActiveTabIndex", Controller.ActiveTabIndex);
            // Writing the selected tab back to Controller keeps the active tab stable across
            // re-renders. If this callback were removed, the next render would push the old index
            // back into the tab control.
            builder.AddComponentParameter(4, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, value => Controller.ActiveTabIndex = value));
            builder.AddComponentParameter(5, "ChildContent", (RenderFragment)BuildTabPages);
            builder.CloseComponent();
        }

        private void BuildTabPages(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxFormLayoutTabPage>(0);
            builder.AddComponentParameter(1, "Caption", Controller.BuscarTrad("Periode"));
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)BuildPeriodeTab);
            builder.CloseComponent();
        }

        private void BuildPeriodeTab(RenderTreeBuilder builder)
        {
            // The column spans 2 + 4 + 4 + 2 add up to 12, so the four fields fill exactly one row
            // of the layout's 12-column grid at the medium breakpoint.
            builder.OpenComponent<AdsFormLayoutItem>(0);
            builder.AddComponentParameter(1, "Caption", Controller.BuscarTrad("Codi"));
            builder.AddComponentParameter(2, "ColSpanMd", 2);
            // The object context passed by the layout item is ignored, and the editor is built
            // from Controller state instead.
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment<object>)(context => BuildCodiEditor));
            builder.CloseComponent();

            builder.OpenComponent<AdsFormLayoutItem>(4);
            builder.AddComponentParameter(5, "Caption", Controller.BuscarTrad("Data inicial"));
            builder.AddComponentParameter(6, "ColSpanMd", 4);
            builder.AddComponentParameter(7, "ChildContent", (RenderFragment<object>)(context => BuildDataInicialEditor));
            builder.CloseComponent();

            builder.OpenComponent<AdsFormLayoutItem>(8);
            builder.AddComponentParameter(9, "Caption", Controller.BuscarTrad("Data final"));
            builder.AddComponentParameter(10, "ColSpanMd", 4);
            builder.AddComponentParameter(11, "ChildContent", (RenderFragment<object>)(context => BuildDataFinalEditor));
            builder.CloseComponent();

            builder.OpenComponent<AdsFormLayoutItem>(12);
            builder.AddComponentParameter(13, "Caption", Controller.BuscarTrad("Tancat"));
            builder.AddComponentParameter(14, "ColSpanMd", 2);
            builder.AddComponentParameter(15, "ChildContent", (RenderFragment<object>)(context => BuildTancatEditor));
            builder.CloseComponent();
        }

        private void BuildCodiEditor(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsSpinEdit<int>>(0);
            builder.AddComponentParameter(1, "Id", "codi_spinedit");
            // The value type is int with AllowNull false, so the editor cannot produce an empty
            // code. Unlike the date and checkbox editors, ReadOnly is a constant false here rather
            // than GetIsFormReadOnly.
            builder.AddComponentParameter(2, "AllowNull", false);
            builder.AddComponentParameter(3, "ReadOnly", false);
            builder.AddComponentParameter(4, "ShowSpinButtons", true);
            builder.AddComponentParameter(5, "Value", Controller.EditModel.CodiPeriode);
            builder.AddComponentParameter(6, "ValueChanged", EventCallback.Factory.Create<int>(this, value => Controller.EditModel.CodiPeriode = value));
            // The expression identifies the bound field for the EditContext. Validation messages
            // for CodiPeriode are keyed to it, and the editor can show its own invalid state from
            // them.
            builder.AddComponentParameter(7, "ValueExpression", (Expression<Func<int>>)(() => Controller.EditModel.CodiPeriode));
            builder.CloseComponent();
        }

        private void BuildDataInicialEditor(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsDateEdit<DateTime>>(0);
            builder.AddComponentParameter(1, "Id", "datainicial_dateedit");
            // The format only controls how the date is displayed and entered; the bound value is a
            // full DateTime.
            builder.AddComponentParameter(2, "Format", "dd/MM/yyyy");
            builder.AddComponentParameter(3, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(4, "Date", Controller.EditModel.DataInici);
            // Setting EditModel.DataInici directly is the only write path. The controller sees the
            // new start date on its next read, with no separate change notification from this
            // component.
            builder.AddComponentParameter(5, "DateChanged", EventCallback.Factory.Create<DateTime>(this, value => Controller.EditModel.DataInici = value));
            builder.AddComponentParameter(6, "DateExpression", (Expression<Func<DateTime>>)(() => Controller.EditModel.DataInici));
            builder.CloseComponent();
        }

        private void BuildDataFinalEditor(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsDateEdit<DateTime>>(0);
            builder.AddComponentParameter(1, "Id", "datafinal_dateedit");
            builder.AddComponentParameter(2, "Format", "dd/MM/yyyy");
            builder.AddComponentParameter(3, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(4, "Date", Controller.EditModel.DataFi);
            // Same binding pattern as the start date, but targeting EditModel.DataFi. Any rule
            // relating the two dates is left to validation.
            builder.AddComponentParameter(5, "DateChanged", EventCallback.Factory.Create<DateTime>(this, value => Controller.EditModel.DataFi = value));
            builder.AddComponentParameter(6, "DateExpression", (Expression<Func<DateTime>>)(() => Controller.EditModel.DataFi));
            builder.CloseComponent();
        }

        private void BuildTancatEditor(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AdsCheckBox<bool>>(0);
            builder.AddComponentParameter(1, "ReadOnly", Controller.GetIsFormReadOnly());
            builder.AddComponentParameter(2, "Checked", Controller.EditModel.Tancat);
            // Ticking the box writes the flag straight into EditModel.Tancat. ReadOnly follows the
            // same GetIsFormReadOnly check as the date editors.
            builder.AddComponentParameter(3, "CheckedChanged", EventCallback.Factory.Create<bool>(this, value => Controller.EditModel.Tancat = value));
            builder.AddComponentParameter(4, "CheckedExpression", (Expression<Func<bool>>)(() => Controller.EditModel.Tancat));
            builder.CloseComponent();
        }

        private void BuildToolbar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<DxToolbarItem>(0);
            builder.AddComponentParameter(1, "BeginGroup", true);
            builder.AddComponentParameter(2, "Name", "Activar/Desactivar Groups");
            builder.AddComponentParameter(3, "IconCssClass", "tb-icon fa-solid fa-eye");
            builder.AddComponentParameter(4, "Tooltip", Controller.BuscarTrad("Activar/Desactivar grups"));
            builder.AddComponentParameter(5, "AdaptiveText", Controller.BuscarTrad("A/D grups"));
            builder.AddComponentParameter(6, "Alignment", ToolbarItemAlignment.Default);
            // Toggling groups is handled entirely by Controller.CanviarEstatGroups, and this
            // button has no enabled or visibility condition.
            builder.AddComponentParameter(7, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.CanviarEstatGroups));
            builder.CloseComponent();

            builder.OpenComponent<DxToolbarItem>(8);
            // The fixed Id gives this button a stable DOM identifier, separate from its Name.
            builder.AddComponentParameter(9, "Id", "ValidationFlyoutTarget");
            builder.AddComponentParameter(10, "BeginGroup", true);
            builder.AddComponentParameter(11, "Name", "Errors");
            builder.AddComponentParameter(12, "IconCssClass", "tb-icon fa-solid fa-circle-exclamation");
            builder.AddComponentParameter(13, "Tooltip", Controller.BuscarTrad("Errors"));
            builder.AddComponentParameter(14, "AdaptiveText", Controller.BuscarTrad("Errors"));
            builder.AddComponentParameter(15, "Alignment", ToolbarItemAlignment.Left);
            builder.AddComponentParameter(16, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.CanviarEstatValidationFlyout));
            builder.AddComponentParameter(17, "RenderStyle", ButtonRenderStyle.Warning);
            builder.AddComponentParameter(18, "RenderStyleMode", ToolbarItemRenderStyleMode.Contained);
            // The errors button appears only when IsValidationFlyoutButtonVisible is true.
            // Clicking it hands off to CanviarEstatValidationFlyout, which controls the flyout's
            // open state.
            builder.AddComponentParameter(19, "Visible", Controller.IsValidationFlyoutButtonVisible);
            builder.CloseComponent();

            builder.OpenComponent<DxToolbarItem>(20);
            builder.AddComponentParameter(21, "BeginGroup", true);
            builder.AddComponentParameter(22, "Name", "Guardar");
            builder.AddComponentParameter(23, "Text", Controller.BuscarTrad("Guardar"));
            builder.AddComponentParameter(24, "RenderStyle", ButtonRenderStyle.Primary);
            builder.AddComponentParameter(25, "AdaptiveText", Controller.BuscarTrad("Guardar"));
            builder.AddComponentParameter(26, "Alignment", ToolbarItemAlignment.Left);
            // Save has no Click handler. SubmitFormOnClick submits the enclosing EditForm, which
            // runs FluentValidation and then calls HandleValidSubmitAsync or
            // HandleInvalidSubmitAsync. GetCanSave can disable the button before any of that
            // happens.
            builder.AddComponentParameter(27, "Enabled", Controller.GetCanSave());
            builder.AddComponentParameter(28, "SubmitFormOnClick", true);
            builder.CloseComponent();

            builder.OpenComponent<DxToolbarItem>(29);
            builder.AddComponentParameter(30, "BeginGroup", true);
            builder.AddComponentParameter(31, "Name", "Tancar");
            builder.AddComponentParameter(32, "Text", Controller.BuscarTrad("Tancar"));
            builder.AddComponentParameter(33, "RenderStyle", ButtonRenderStyle.Secondary);
            builder.AddComponentParameter(34, "AdaptiveText", Controller.BuscarTrad("Tancar"));
            builder.AddComponentParameter(35, "Alignment", ToolbarItemAlignment.Left);
            // Close goes through TancarFormAsync rather than hiding the popup directly. The
            // confirm-close popup shown earlier depends on controller state, through
            // GetTancarPopupVisible.
            builder.AddComponentParameter(36, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, Controller.TancarFormAsync));
            builder.CloseComponent();
        }
    }
}
