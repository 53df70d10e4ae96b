/*
 * Code-behind for a desktop form-fields component that edits an ExerciciModel. It takes the model,
 * an EditContext and two-way-bindable CodiEmpresa and CodiExercici values as parameters, each with
 * its own Changed callback and Expression. Initialization only calls two partial hooks in order,
 * so any further setup belongs in another part of this partial class.
 */
using Blazored.FluentValidation;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MyApp.BlazorComponents;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Requests;
using MyApp.Exercicis.StdFormPlugin.Validators;
using System.Linq.Expressions;
using static MyApp.BlazorComponents.AdsRMEAuxComponent;

namespace MyApp.Exercicis.StdFormPlugin.Components.ExerciciForm;

public partial class ExerciciFormFieldsDesktop
{
    #region - - - - - - - Properties - - - - - - -

    [Parameter]
    public string FormView { get; set; }

    [Parameter]
    public long Index { get; set; }

    [Parameter]
    public EditContext EditContext { get; set; }

    [Parameter]
    public ExerciciModel ExerciciModel { get; set; }

    [Parameter]
    public EventCallback<ExerciciModel> ExerciciModelChanged { get; set; }

    [Parameter]
    public Expression<Func<ExerciciModel>> ExerciciModelExpression { get; set; }

    #region - ExerciciModel.CodiEmpresa -

    /// <summary>
    /// EditorRequired makes the Razor compiler warn when a parent leaves this parameter out; the
    /// int still defaults to 0 at runtime.
    /// </summary>
    [Parameter, EditorRequired]
    public int CodiEmpresa { get; set; }

    [Parameter]
    public EventCallback<int> CodiEmpresaChanged { get; set; }

    [Parameter]
    public Expression<Func<int>> CodiEmpresaExpression { get; set; }

    #endregion

    #region - ExerciciModel.CodiExercici -

    [Parameter, EditorRequired]
    public int CodiExercici { get; set; }

    [Parameter]
    public EventCallback<int> CodiExerciciChanged { get; set; }

    [Parameter]
    public Expression<Func<int>> CodiExerciciExpression { get; set; }

    #endregion

    #endregion

    #region - - - - - - - Methods - - - - - - -

    /// <summary>
    /// Runs once, before the first render, after parameters have been set.
    /// </summary>
    protected override void OnInitialized()
    {

        PublicBeforeOnInitialized();

        PublicAfterOnInitialized();
    }

    #region - - - - - - - Partial methods - - - - - - -

    /// <summary>
    /// A partial void with no implementing part is removed by the compiler, along with its calls.
    /// </summary>
    partial void PublicBeforeOnInitialized();

    partial void PublicAfterOnInitialized();

    #endregion

    #endregion
}
