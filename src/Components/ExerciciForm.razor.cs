/*
 * Renders an edit form for an exercise record entirely from state and handlers held on Controller;
 * the class itself keeps no fields. A loading panel wraps an EditForm whose content has three
 * parts: a toolbar whose buttons depend on the active tab, a flyout that lists validation
 * messages, and a two-tab layout. The first tab binds editors field by field to
 * Controller.EditModel, and the second hosts a period grid fed with Controller.RootModel. Two
 * confirmation popups, one for closing and one for deleting, sit beside the panel. Each render
 * re-reads the Controller getters, and each event goes back through an EventCallback whose
 * receiver is this component, so the form re-renders after every handler.
 */
using System.Linq.Expressions;
using DevExpress.Blazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MyApp.BlazorComponents.Navigation;
using MyApp.Common.Enums;

namespace MyApp.Exercicis.StdFormPlugin.Components;

/// <summary>
/// Adds only the render tree. The Controller it reads everywhere is not declared here, so all data,
/// flags and handlers live outside this class.
/// </summary>
public class ExerciciForm : ExerciciFormBase
{
    /// <summary>
    /// Runs on every render. The integer passed to each Open or Add call is a sequence number that
    /// the renderer uses to match frames between renders. The numbers must stay constant literals
    /// that increase in source order and are not reused. New elements need fresh numbers; shuffling
    /// existing ones makes the diff rebuild or mismatch frames.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // When Controller or EditModel is null the method emits nothing at all: no panel, no form
        // and no popups. The bindings below dereference EditModel with no further checks, so this
        // guard is what keeps them from failing. The form first appears on the render after
        // EditModel is set.
        if (this.Controller != null && this.Controller.EditModel != null)
        {
            // The panel wraps the whole form. With IsContentVisible set to false, its content is
            // not shown while IsLoadingForm is true. Its text, like most visible strings here,
            // goes through BuscarTrad on every render.
            __builder.OpenComponent<DxLoadingPanel>(0);
            __builder.AddComponentParameter(1, "Visible", this.Controller.IsLoadingForm);
            __builder.AddComponentParameter(2, "Text", this.Controller.BuscarTrad("Carregant"));
            __builder.AddComponentParameter(3, "CssClass", "w-100 h-75");
            __builder.AddComponentParameter(4, "IsContentVisible", false);

            __builder.AddAttribute(5, "ChildContent", (RenderFragment) (__builder2 =>
            {
                // EditForm builds its EditContext from EditModel. Submitting runs validation and
                // then calls exactly one of the two handlers. Both handlers are parameterless
                // Func<Task>, so the EditContext argument is dropped. If the EditModel reference
                // changes, EditForm builds a new EditContext for it.
                __builder2.OpenComponent<EditForm>(6);
                __builder2.AddComponentParameter(7, "name", "exercici_form");
                __builder2.AddComponentParameter(8, "Model", this.Controller.EditModel);
                __builder2.AddComponentParameter(9, "OnValidSubmit", EventCallback.Factory.Create<EditContext>(this, new Func<Task>(this.Controller.HandleValidSubmitAsync)));
                __builder2.AddComponentParameter(10, "OnInvalidSubmit", EventCallback.Factory.Create<EditContext>(this, new Func<Task>(this.Controller.HandleInvalidSubmitAsync)));
                
                __builder2.AddAttribute(11, "ChildContent", (RenderFragment<EditContext>) (EditFormContext => __builder3 =>
                {
                    // The toolbar is part of the EditForm content. This placement lets the save
                    // button below submit this form. The title is recomputed by SetejaToolbarTitle
                    // on each render.
                    __builder3.OpenComponent<AdsPageToolbar>(12);
                    __builder3.AddComponentParameter(13, "Title", this.Controller.SetejaToolbarTitle());
                    
                    __builder3.AddAttribute(14, "ChildContent", (RenderFragment) (__builder4 =>
                    {
                        // Only tab 0 ("Formulari") gets the full button set. Any other index, such
                        // as 1 for "Periodes", gets just the close button. ActiveTabIndex is
                        // two-way bound to the tab pages below, so switching tabs triggers a
                        // re-render that swaps the button set.
                        if (this.Controller.ActiveTabIndex == 0)
                        {
                            // Calls CanviarEstatGroups, a synchronous Action. The component
                            // re-renders after it returns, so whatever it changes shows up at
                            // once.
                            __builder4.OpenComponent<DxToolbarItem>(15);
                            __builder4.AddComponentParameter(16, "BeginGroup", true);
                            __builder4.AddComponentParameter(17, "Name", "Activar/Desactivar Groups");
                            __builder4.AddComponentParameter(18, "IconCssClass", "tb-icon fa-solid fa-eye");
                            __builder4.AddComponentParameter(19, "Tooltip", this.Controller.BuscarTrad("Activar/Desactivar grups"));
                            __builder4.AddComponentParameter(20, "AdaptiveText", this.Controller.BuscarTrad("A/D grups"));
                            __builder4.AddComponentParameter(21, "Alignment", ToolbarItemAlignment.Left);
                            __builder4.AddComponentParameter(22, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, new Action(this.Controller.CanviarEstatGroups)));
                            __builder4.CloseComponent();
                            
                            // Shown only while IsValidationFlyoutButtonVisible is true. A click
                            // calls CanviarEstatValidationFlyout. The flyout itself reads
                            // IsValidationFlyoutOpen, so this button affects the flyout only
                            // through controller state.
                            __builder4.OpenComponent<DxToolbarItem>(23);
                            __builder4.AddComponentParameter(24, "Id", "ValidationFlyoutTarget");
                            __builder4.AddComponentParameter(25, "BeginGroup", true);
                            __builder4.AddComponentParameter(26, "Name", "Errors");
                            __builder4.AddComponentParameter(27, "IconCssClass", "tb-icon fa-solid fa-circle-exclamation");
                            __builder4.AddComponentParameter(28, "Tooltip", this.Controller.BuscarTrad("Errors"));
                            __builder4.AddComponentParameter(29, "AdaptiveText", this.Controller.BuscarTrad("Errors"));
                            __builder4.AddComponentParameter(30, "Alignment", ToolbarItemAlignment.Right);
                            __builder4.AddComponentParameter(31, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, new Action(this.Controller.CanviarEstatValidationFlyout)));
                            __builder4.AddComponentParameter(32, "RenderStyle", ButtonRenderStyle.Danger);
                            __builder4.AddComponentParameter(33, "RenderStyleMode", ToolbarItemRenderStyleMode.Plain);
                            __builder4.AddComponentParameter(34, "Visible", this.Controller.IsValidationFlyoutButtonVisible);
                            __builder4.CloseComponent();
                            
                            // This button has no Click handler. SubmitFormOnClick makes it submit
                            // the enclosing EditForm, so saving always passes through validation
                            // first and then reaches HandleValidSubmitAsync or
                            // HandleInvalidSubmitAsync. Moving the toolbar outside the EditForm
                            // would cut that path. GetCanSave only decides whether the button is
                            // enabled.
                            __builder4.OpenComponent<DxToolbarItem>(35);
                            __builder4.AddComponentParameter(36, "BeginGroup", true);
                            __builder4.AddComponentParameter(37, "Name", "Guardar");
                            __builder4.AddComponentParameter(38, "Text", this.Controller.BuscarTrad("Guardar"));
                            __builder4.AddComponentParameter(39, "RenderStyle", ButtonRenderStyle.Success);
                            __builder4.AddComponentParameter(40, "AdaptiveText", this.Controller.BuscarTrad("Guardar"));
                            __builder4.AddComponentParameter(41, "Alignment", ToolbarItemAlignment.Right);
                            __builder4.AddComponentParameter(42, "Enabled", this.Controller.GetCanSave());
                            __builder4.AddComponentParameter(43, "SubmitFormOnClick", true);
                            __builder4.CloseComponent();
                            
                            // Calls EliminarModelAsync directly. The delete confirmation popup at
                            // the end of this method is shown from a separate flag,
                            // MostrarEliminarModelPopupVisible, and has its own accept and reject
                            // handlers.
                            __builder4.OpenComponent<DxToolbarItem>(44);
                            __builder4.AddComponentParameter(45, "BeginGroup", true);
                            __builder4.AddComponentParameter(46, "Name", "Eliminar");
                            __builder4.AddComponentParameter(47, "Text", this.Controller.BuscarTrad("Eliminar"));
                            __builder4.AddComponentParameter(48, "RenderStyle", ButtonRenderStyle.Danger);
                            __builder4.AddComponentParameter(49, "AdaptiveText", this.Controller.BuscarTrad("Eliminar"));
                            __builder4.AddComponentParameter(50, "Alignment", ToolbarItemAlignment.Right);
                            __builder4.AddComponentParameter(51, "Enabled", this.Controller.IsEliminarModelButtonEnabled);
                            __builder4.AddComponentParameter(52, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, new Func<Task>(this.Controller.EliminarModelAsync)));
                            __builder4.CloseComponent();
                            
                            // Both branches close through the same TancarFormAsync. The
                            // unsaved-changes popup at the end of this method is governed by
                            // GetTancarPopupVisible, not by this button.
                            __builder4.OpenComponent<DxToolbarItem>(53);
                            __builder4.AddComponentParameter(54, "BeginGroup", true);
                            __builder4.AddComponentParameter(55, "Name", "Tancar");
                            __builder4.AddComponentParameter(56, "Text", this.Controller.BuscarTrad("Tancar"));
                            __builder4.AddComponentParameter(57, "RenderStyle", ButtonRenderStyle.Secondary);
                            __builder4.AddComponentParameter(58, "AdaptiveText", this.Controller.BuscarTrad("Tancar"));
                            __builder4.AddComponentParameter(59, "Alignment", ToolbarItemAlignment.Right);
                            __builder4.AddComponentParameter(60, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, new Func<Task>(this.Controller.TancarFormAsync)));
                            __builder4.CloseComponent();

                        }
                        else
                        {
                            // This repeats the close button from the tab 0 branch with its own
                            // sequence numbers, 61 to 68. The two branches are alternatives in the
                            // same render tree, so they must not share numbers.
                            __builder4.OpenComponent<DxToolbarItem>(61);
                            __builder4.AddComponentParameter(62, "BeginGroup", true);
                            __builder4.AddComponentParameter(63, "Name", "Tancar");
                            __builder4.AddComponentParameter(64, "Text", this.Controller.BuscarTrad("Tancar"));
                            __builder4.AddComponentParameter(65, "RenderStyle", ButtonRenderStyle.Secondary);
                            __builder4.AddComponentParameter(66, "AdaptiveText", this.Controller.BuscarTrad("Tancar"));
                            __builder4.AddComponentParameter(67, "Alignment", ToolbarItemAlignment.Right);
                            __builder4.AddComponentParameter(68, "Click", EventCallback.Factory.Create<ToolbarItemClickEventArgs>(this, new Func<Task>(this.Controller.TancarFormAsync)));
                            __builder4.CloseComponent();
                        }
                    }));
                    
                    __builder3.CloseComponent();
                    
                    __builder3.AddMarkupContent(69, "\r\n\r\n            ");

                    // IsOpen flows one way into the flyout. When the flyout closes it invokes
                    // TancarValidationFlyout, and the next render reads IsValidationFlyoutOpen
                    // again. That keeps the displayed state tied to the controller value.
                    __builder3.OpenComponent<MyApp.BlazorComponents.DialogsWindows.ValidationFlyout>(70);
                    __builder3.AddComponentParameter(71, "IsOpen", this.Controller.IsValidationFlyoutOpen);
                    __builder3.AddComponentParameter(72, "FlyoutIsClosed", EventCallback.Factory.Create(this, new Action(this.Controller.TancarValidationFlyout)));
                    
                    __builder3.AddAttribute(73, "ChildContent", (RenderFragment) (__builder4 =>
                    {
                        // ValidationSummary sits inside the EditForm content and picks up its
                        // cascading EditContext. It therefore lists every message currently
                        // recorded for EditModel, including those produced by the FluentValidation
                        // validator below.
                        __builder4.OpenComponent<ValidationSummary>(74);
                        __builder4.CloseComponent();
                    }));
                    
                    __builder3.CloseComponent();
                    
                    __builder3.AddMarkupContent(75, "\r\n\r\n            ");
                    
                    __builder3.OpenComponent<DxFormLayout>(76);
                    __builder3.AddComponentParameter(77, "CaptionPosition", CaptionPosition.Horizontal);
                    __builder3.AddComponentParameter(78, "CssClass", "w-100");
                    
                    __builder3.AddAttribute(79, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        // Attaches FluentValidation to the cascading EditContext. It works only
                        // because it sits inside the EditForm. Assembly scanning is turned off, so
                        // the validator for the EditModel type has to come from the service
                        // container.
                        __builder4.OpenComponent<Blazored.FluentValidation.FluentValidationValidator>(80);
                        __builder4.AddComponentParameter(81, "DisableAssemblyScanning", true);
                        __builder4.CloseComponent();

                        __builder4.AddMarkupContent(82, "\r\n\r\n                ");
                        
                        // OnDemand rendering creates a tab's content only when that tab is first
                        // shown. The period grid is therefore not built until the user opens
                        // "Periodes". The active index is stored on Controller rather than in this
                        // component.
                        __builder4.OpenComponent<DxFormLayoutTabPages>(83);
                        __builder4.AddComponentParameter(84, "RenderMode", TabsRenderMode.OnDemand);
                        __builder4.AddComponentParameter(85, "ActiveTabIndex", this.Controller.ActiveTabIndex);
                        // CreateInferred builds a callback that writes the new index into
                        // Controller.ActiveTabIndex, and the outer Create re-wraps it with this
                        // component as receiver. The write is followed by a re-render, which is
                        // what swaps the toolbar buttons.
                        __builder4.AddComponentParameter(86, "ActiveTabIndexChanged", EventCallback.Factory.Create<int>(this, EventCallback.Factory.CreateInferred<int>(this, __value => this.Controller.ActiveTabIndex = __value, this.Controller.ActiveTabIndex)));
                        
                        __builder4.AddAttribute(87, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            // The single group spans all 12 columns at medium width. Its header is
                            // a plain div with emphasized text, so it does not show the layout's
                            // default caption.
                            __builder5.OpenComponent<DxFormLayoutTabPage>(88);
                            __builder5.AddComponentParameter(89, "Caption", this.Controller.BuscarTrad("Formulari"));
                            
                            __builder5.AddAttribute(90, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.OpenComponent<DxFormLayoutGroup>(91);
                                __builder6.AddComponentParameter(92, "ColSpanMd", 12);
                                
                                __builder6.AddAttribute(93, "HeaderTemplate", (RenderFragment<IFormLayoutGroupInfo>)(context => __builder7 =>
                                {
                                    __builder7.OpenElement(94, "div");
                                    __builder7.AddAttribute(95, "class", "p-2 border-bottom");
                                    
                                    __builder7.OpenElement(96, "em");
                                    __builder7.AddContent(97, this.Controller.BuscarTrad("General"));
                                    
                                    __builder7.CloseElement();
                                    
                                    __builder7.CloseElement();
                                    
                                }));
                                
                                // Items flow on a 12-column grid and wrap when the next span would
                                // exceed 12. In the first row, Codi 1 plus button 2 plus spacer 8
                                // makes 11, and Nom's 2 would make 13, so Nom wraps. The second
                                // row is 2+1+1+8=12. The last row is 1+1+1+1=4. The empty-caption
                                // items are spacers that force these breaks.
                                __builder6.AddAttribute(98, "Items", (RenderFragment) (__builder7 =>
                                {
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(99);
                                    __builder7.AddComponentParameter(100, "Caption", this.Controller.BuscarTrad("Codi"));
                                    __builder7.AddComponentParameter(101, "ColSpanMd", 1);
                                    
                                    __builder7.AddAttribute(102, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        // CodiExercici is an int shown with "d4", which pads to at
                                        // least four digits: 7 shows as 0007, and 12345 stays
                                        // 12345. Its read-only state comes from GetIsCodiReadOnly
                                        // rather than GetIsFormReadOnly, so the code can be locked
                                        // separately from the rest of the fields.
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsSpinEdit<int>>(103);
                                        __builder8.AddComponentParameter(104, "name", "codi_spinedit");
                                        __builder8.AddComponentParameter(105, "DisplayFormat", "d4");
                                        __builder8.AddComponentParameter(106, "ShowValidationIcon", true);
                                        __builder8.AddComponentParameter(107, "ReadOnly", this.Controller.GetIsCodiReadOnly());
                                        __builder8.AddComponentParameter(108, "Value", this.Controller.EditModel.CodiExercici);
                                        __builder8.AddComponentParameter(109, "ValueChanged", EventCallback.Factory.CreateInferred<int>(this, __value => this.Controller.EditModel.CodiExercici = __value, this.Controller.EditModel.CodiExercici));
                                        // ValueExpression identifies EditModel.CodiExercici as the
                                        // validated field. The editor uses it to show that
                                        // property's messages and validation icon. It must name
                                        // the same property that Value and ValueChanged use.
                                        __builder8.AddComponentParameter(110, "ValueExpression", (Expression<Func<int>>)(() => this.Controller.EditModel.CodiExercici));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();

                                    __builder7.AddMarkupContent(111, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(112);
                                    __builder7.AddComponentParameter(113, "ColSpanMd", 2);
                                    
                                    __builder7.AddAttribute(114, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        // This button does not set SubmitFormOnClick, so clicking
                                        // it runs AutoemplenaCamps without submitting or
                                        // validating the form. Any change that handler makes to
                                        // EditModel appears on the re-render that follows.
                                        __builder8.OpenComponent<DxButton>(115);
                                        __builder8.AddComponentParameter(116, "Text", this.Controller.BuscarTrad("Emplenar camps"));
                                        __builder8.AddComponentParameter(117, "Click", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(this.Controller.AutoemplenaCamps)));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(118, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(119);
                                    __builder7.AddComponentParameter(120, "Caption", "");
                                    __builder7.AddComponentParameter(121, "ColSpanMd", 8);
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(122, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(123);
                                    __builder7.AddComponentParameter(124, "Caption", this.Controller.BuscarTrad("Nom"));
                                    __builder7.AddComponentParameter(125, "ColSpanMd", 2);
                                    
                                    __builder7.AddAttribute(126, "ChildContent", (RenderFragment<object>)(context => __builder8 =>
                                    {
                                        // Two-way bound to NomExercici. TextExpression ties
                                        // validation messages to that property. Along with the
                                        // Activat combo and the three date editors, it becomes
                                        // read-only through GetIsFormReadOnly.
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsTextBox>(127);
                                        __builder8.AddComponentParameter(128, "name", "nomexercici_textbox");
                                        __builder8.AddComponentParameter(129, "ReadOnly", this.Controller.GetIsFormReadOnly());
                                        __builder8.AddComponentParameter(130, "Text", this.Controller.EditModel.NomExercici);
                                        __builder8.AddComponentParameter(131, "TextChanged", EventCallback.Factory.CreateInferred<string>(this, __value => this.Controller.EditModel.NomExercici = __value, this.Controller.EditModel.NomExercici));
                                        __builder8.AddComponentParameter(132, "TextExpression", (Expression<Func<string>>)(() => this.Controller.EditModel.NomExercici));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();

                                    __builder7.AddMarkupContent(133, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(134);
                                    __builder7.AddComponentParameter(135, "Caption", this.Controller.BuscarTrad("Activat"));
                                    __builder7.AddComponentParameter(136, "ColSpanMd", 1);
                                    
                                    __builder7.AddAttribute(137, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        // Items and value share the type SNTypeWrapper, so the
                                        // selected item itself is stored in EditModel.Activat, and
                                        // DisplayText supplies the label. Opening or closing the
                                        // drop-down awaits OnDropDownSNVisibleChangedAsync with
                                        // the new visibility.
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsComboBox<SNTypeWrapper, SNTypeWrapper>>(138);
                                        __builder8.AddComponentParameter(139, "name", "activat_combobox");
                                        __builder8.AddComponentParameter(140, "Data", this.Controller.SNEnumDataSource);
                                        __builder8.AddComponentParameter(141, "TextFieldName", "DisplayText");
                                        __builder8.AddComponentParameter(142, "DropDownVisibleChanged", EventCallback.Factory.Create<bool>(this, async value => await this.Controller.OnDropDownSNVisibleChangedAsync(value)));
                                        __builder8.AddComponentParameter(143, "ReadOnly", this.Controller.GetIsFormReadOnly());
                                        __builder8.AddComponentParameter(144, "Value", this.Controller.EditModel.Activat);
                                        __builder8.AddComponentParameter(145, "ValueChanged", EventCallback.Factory.CreateInferred<SNTypeWrapper>(this, x => this.Controller.EditModel.Activat = x, this.Controller.EditModel.Activat));
                                        __builder8.AddComponentParameter(146, "ValueExpression", (Expression<Func<SNTypeWrapper>>)(() => this.Controller.EditModel.Activat));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(147, "\r\n\r\n                                ");
                                    
                                    // Tancat is display-only here. The layout item is disabled and
                                    // the editor is read-only regardless of GetIsFormReadOnly, so
                                    // the user cannot change it in this form, even though the
                                    // binding is still in place.
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(148);
                                    __builder7.AddComponentParameter(149, "Caption", this.Controller.BuscarTrad("Tancat"));
                                    __builder7.AddComponentParameter(150, "ColSpanMd", 1);
                                    __builder7.AddComponentParameter(151, "Enabled", false);
                                    
                                    __builder7.AddAttribute(152, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsComboBox<SNTypeWrapper, SNTypeWrapper>>(153);
                                        __builder8.AddComponentParameter(154, "name", "tancat_combobox");
                                        __builder8.AddComponentParameter(155, "Data", this.Controller.SNEnumDataSource);
                                        __builder8.AddComponentParameter(156, "TextFieldName", "DisplayText");
                                        __builder8.AddComponentParameter(157, "DropDownVisibleChanged", EventCallback.Factory.Create<bool>(this, async value => await this.Controller.OnDropDownSNVisibleChangedAsync(value)));
                                        __builder8.AddComponentParameter(158, "ReadOnly", true);
                                        __builder8.AddComponentParameter(159, "Value", this.Controller.EditModel.Tancat);
                                        __builder8.AddComponentParameter(160, "ValueChanged", EventCallback.Factory.CreateInferred<SNTypeWrapper>(this, x => this.Controller.EditModel.Tancat = x, this.Controller.EditModel.Tancat));
                                        __builder8.AddComponentParameter(161, "ValueExpression", (Expression<Func<SNTypeWrapper>>)(() => this.Controller.EditModel.Tancat));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();

                                    __builder7.AddMarkupContent(162, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(163);
                                    __builder7.AddComponentParameter(164, "Caption", "");
                                    __builder7.AddComponentParameter(165, "ColSpanMd", 8);
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(166, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(167);
                                    __builder7.AddComponentParameter(168, "Caption", this.Controller.BuscarTrad("Data inici"));
                                    __builder7.AddComponentParameter(169, "ColSpanMd", 1);
                                    
                                    __builder7.AddAttribute(170, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        // DataInici is a non-nullable DateTime shown as two-digit
                                        // day and month with a four-digit year. DateExpression
                                        // ties its validation messages to this property.
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsDateEdit<DateTime>>(171);
                                        __builder8.AddComponentParameter(172, "name", "datainici_dateedit");
                                        __builder8.AddComponentParameter(173, "DisplayFormat", "dd/MM/yyyy");
                                        __builder8.AddComponentParameter(174, "ReadOnly", this.Controller.GetIsFormReadOnly());
                                        __builder8.AddComponentParameter(175, "Date", this.Controller.EditModel.DataInici);
                                        __builder8.AddComponentParameter(176, "DateChanged", EventCallback.Factory.CreateInferred<DateTime>(this, __value => this.Controller.EditModel.DataInici = __value, this.Controller.EditModel.DataInici));
                                        __builder8.AddComponentParameter(177, "DateExpression", (Expression<Func<DateTime>>)(() => this.Controller.EditModel.DataInici));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(178, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(179);
                                    __builder7.AddComponentParameter(180, "Caption", this.Controller.BuscarTrad("Data final"));
                                    __builder7.AddComponentParameter(181, "ColSpanMd", 1);
                                    
                                    __builder7.AddAttribute(182, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        // Bound to EditModel.DataFi, with the same format and
                                        // read-only rule as the start date.
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsDateEdit<DateTime>>(183);
                                        __builder8.AddComponentParameter(184, "name", "datafinal_dateedit");
                                        __builder8.AddComponentParameter(185, "DisplayFormat", "dd/MM/yyyy");
                                        __builder8.AddComponentParameter(186, "ReadOnly", this.Controller.GetIsFormReadOnly());
                                        __builder8.AddComponentParameter(187, "Date", this.Controller.EditModel.DataFi);
                                        __builder8.AddComponentParameter(188, "DateChanged", EventCallback.Factory.CreateInferred<DateTime>(this, __value => this.Controller.EditModel.DataFi = __value, this.Controller.EditModel.DataFi));
                                        __builder8.AddComponentParameter(189, "DateExpression", (Expression<Func<DateTime>>)(() => this.Controller.EditModel.DataFi));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(190, "\r\n\r\n                                ");
                                    
                                    // A one-column spacer that separates the end date from the
                                    // limit date on the same row.
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(191);
                                    __builder7.AddComponentParameter(192, "Caption", "");
                                    __builder7.AddComponentParameter(193, "ColSpanMd", 1);
                                    __builder7.CloseComponent();
                                    
                                    __builder7.AddMarkupContent(194, "\r\n\r\n                                ");
                                    
                                    __builder7.OpenComponent<MyApp.BlazorComponents.AdsFormLayoutItem>(195);
                                    __builder7.AddComponentParameter(196, "Caption", this.Controller.BuscarTrad("Data límit"));
                                    __builder7.AddComponentParameter(197, "ColSpanMd", 1);
                                    
                                    __builder7.AddAttribute(198, "ChildContent", (RenderFragment<object>) (context => __builder8 =>
                                    {
                                        // Bound to EditModel.DataLimit, with the same format and
                                        // read-only rule as the other dates.
                                        __builder8.OpenComponent<MyApp.BlazorComponents.AdsDateEdit<DateTime>>(199);
                                        __builder8.AddComponentParameter(200, "name", "datalimit_dateedit");
                                        __builder8.AddComponentParameter(201, "DisplayFormat", "dd/MM/yyyy");
                                        __builder8.AddComponentParameter(202, "ReadOnly", this.Controller.GetIsFormReadOnly());
                                        __builder8.AddComponentParameter(203, "Date", this.Controller.EditModel.DataLimit);
                                        __builder8.AddComponentParameter(204, "DateChanged", EventCallback.Factory.CreateInferred<DateTime>(this, __value => this.Controller.EditModel.DataLimit = __value, this.Controller.EditModel.DataLimit));
                                        __builder8.AddComponentParameter(205, "DateExpression", (Expression<Func<DateTime>>)(() => this.Controller.EditModel.DataLimit));
                                        __builder8.CloseComponent();
                                    }));
                                    
                                    __builder7.CloseComponent();
                                }));
                                
                                __builder6.CloseComponent();
                                
                            }));
                            __builder5.CloseComponent();
                            
                            __builder5.AddMarkupContent(206, "\r\n                    \r\n                    ");
                            
                            // GetDependentTabsVisible decides whether this tab is shown. Because
                            // tabs render on demand, the grid inside is created only once the tab
                            // has been opened.
                            __builder5.OpenComponent<DxFormLayoutTabPage>(207);
                            __builder5.AddComponentParameter(208, "Id", "periodes-tab");
                            __builder5.AddComponentParameter(209, "Visible", this.Controller.GetDependentTabsVisible());
                            __builder5.AddComponentParameter(210, "Caption", this.Controller.BuscarTrad("Periodes"));
                            __builder5.AddComponentParameter(211, "ColSpanMd", 12);
                            
                            __builder5.AddAttribute(212, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.OpenComponent<ExerciciPeriodeGrid>(213);
                                // The grid receives RootModel, not the EditModel the fields above
                                // edit. RefreshParentForm lets the grid call RefreshFormAsync on
                                // the controller, which gives it a way back into this form.
                                __builder6.AddComponentParameter(214, "RootModel", this.Controller.RootModel);
                                __builder6.AddComponentParameter(215, "RefreshParentForm", EventCallback.Factory.Create(this, new Func<Task>(this.Controller.RefreshFormAsync)));
                                __builder6.CloseComponent();
                            }));
                            
                            __builder5.CloseComponent();
                            
                        }));
                        
                        __builder4.CloseComponent();
                    }));
                    
                    __builder3.CloseComponent();
                    
                }));
                
                __builder2.CloseComponent();
                
            }));
            __builder.CloseComponent();
            
            // Both popups are siblings of the loading panel, not children of the EditForm. The
            // panel's content hiding does not apply to them, and they take no part in submission.
            // The bool passed by each button is discarded because the handlers are parameterless.
            __builder.OpenComponent<MyApp.BlazorComponents.DialogsWindows.AdsMessagePopup>(216);
            __builder.AddComponentParameter(217, "Visible", this.Controller.GetTancarPopupVisible());
            __builder.AddComponentParameter(218, "HeaderText", this.Controller.BuscarTrad("Tancar"));
            __builder.AddComponentParameter(219, "BodyText", this.Controller.BuscarTrad("Hi han canvis sense guardar, està segur que vol sortir?"));
            __builder.AddComponentParameter(220, "PrimaryText", this.Controller.BuscarTrad("Si"));
            __builder.AddComponentParameter(221, "SecondaryText", this.Controller.BuscarTrad("No"));
            __builder.AddComponentParameter(222, "OnClickPrimary", EventCallback.Factory.Create<bool>(this, new Func<Task>(this.Controller.OnAcceptTancarAsync)));
            __builder.AddComponentParameter(223, "OnClickSecondary", EventCallback.Factory.Create<bool>(this, new Func<Task>(this.Controller.OnRejectTancarAsync)));
            __builder.CloseComponent();
            
            // Visibility comes from MostrarEliminarModelPopupVisible, a controller property
            // separate from the Eliminar button's enabled state. Accept and reject go to their own
            // handlers.
            __builder.OpenComponent<MyApp.BlazorComponents.DialogsWindows.AdsDeleteMessagePopup>(224);
            __builder.AddComponentParameter(225, "Visible", this.Controller.MostrarEliminarModelPopupVisible);
            __builder.AddComponentParameter(226, "HeaderText", this.Controller.BuscarTrad("Eliminar"));
            __builder.AddComponentParameter(227, "BodyText", this.Controller.BuscarTrad("Vol eliminar aquest registre?"));
            __builder.AddComponentParameter(228, "PrimaryText", this.Controller.BuscarTrad("Si"));
            __builder.AddComponentParameter(229, "SecondaryText", this.Controller.BuscarTrad("No"));
            __builder.AddComponentParameter(230, "OnClickPrimary", EventCallback.Factory.Create<bool>(this, new Func<Task>(this.Controller.OnAcceptEliminarModelAsync)));
            __builder.AddComponentParameter(231, "OnClickSecondary", EventCallback.Factory.Create<bool>(this, new Func<Task>(this.Controller.OnRejectEliminarModelAsync)));
            __builder.CloseComponent();
        }
    }
}
