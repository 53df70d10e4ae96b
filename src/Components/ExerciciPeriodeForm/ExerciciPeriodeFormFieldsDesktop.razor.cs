/*
 * Code-behind for a desktop form-fields component that edits an ExerciciPeriodeModel. It takes
 * bindable CodiEmpresa, CodiExercici and CodiPeriode values, each with a Changed callback and an
 * Expression, and it holds two option lists. On initialization it runs a before-hook, loads both
 * lists through ExerciciPeriodeFormController, then runs an after-hook.
 */
using Autofac;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using MyApp.BlazorComponents;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Validators;
using System.Linq.Expressions;
using static MyApp.BlazorComponents.AdsRMEAuxComponent;

namespace MyApp.Exercicis.StdFormPlugin.Components.ExerciciPeriodeForm;

public partial class ExerciciPeriodeFormFieldsDesktop
{
    #region - - - - - - - Properties - - - - - - -

    /// <summary>
    /// Not a parameter: it stays null until OnInitialized assigns it, so markup that reads it
    /// before then sees null.
    /// </summary>
    public IEnumerable<CtBExercici> ListCtBExercici { get; set; }

    public IEnumerable<CtBPeriode> ListCtBPeriode { get; set; }

    [Parameter]
    public string FormView { get; set; }

    [Parameter]
    public long Index { get; set; }

    [Parameter]
    public EditContext EditContext { get; set; }

    [Parameter]
    public ExerciciPeriodeModel ExerciciPeriodeModel { get; set; }

    [Parameter]
    public EventCallback<ExerciciPeriodeModel> ExerciciPeriodeModelChanged { get; set; }

    [Parameter]
    public Expression<Func<ExerciciPeriodeModel>> ExerciciPeriodeModelExpression { get; set; }

    #region - ExerciciPeriodeModel.CodiEmpresa -

    [Parameter, EditorRequired]
    public int CodiEmpresa { get; set; }

    [Parameter]
    public EventCallback<int> CodiEmpresaChanged { get; set; }

    [Parameter]
    public Expression<Func<int>> CodiEmpresaExpression { get; set; }

    #endregion

    #region - ExerciciPeriodeModel.CodiExercici -

    [Parameter, EditorRequired]
    public int CodiExercici { get; set; }

    [Parameter]
    public EventCallback<int> CodiExerciciChanged { get; set; }

    [Parameter]
    public Expression<Func<int>> CodiExerciciExpression { get; set; }

    #endregion

    #region - ExerciciPeriodeModel.CodiPeriode -

    /// <summary>
    /// The period code is required in the same way as the company and exercise codes, and the
    /// validator rejects it at 0 or below.
    /// </summary>
    [Parameter, EditorRequired]
    public int CodiPeriode { get; set; }

    [Parameter]
    public EventCallback<int> CodiPeriodeChanged { get; set; }

    [Parameter]
    public Expression<Func<int>> CodiPeriodeExpression { get; set; }

    #endregion

    #endregion

    #region - - - - - - - Methods - - - - - - -

    protected override void OnInitialized()
    {

        PublicBeforeOnInitialized();

        // The lists are loaded between the two hooks, so PublicBeforeOnInitialized sees them still
        // unset and PublicAfterOnInitialized sees them loaded.
        ListCtBExercici = ExerciciPeriodeFormController.GetEnumerableCtBExercici();
        ListCtBPeriode = ExerciciPeriodeFormController.GetEnumerableCtBPeriode();

        PublicAfterOnInitialized();
    }

    #region - - - - - - - Partial methods - - - - - - -

    partial void PublicBeforeOnInitialized();

    partial void PublicAfterOnInitialized();

    #endregion

    #endregion
}
