/*
 * Contract for the period grid, whose rows are edited in a popup form. It carries the period keys,
 * the shared root model and a parent-refresh callback.
 */
using Microsoft.AspNetCore.Components;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Controllers
{
    public interface IExerciciPeriodeGridController : IBaseGridController, IModificarGridController, IShowPopupFormController
    {
        ExerciciPeriodePkeysReq PKeys { get; set; }
        ExerciciRootModel RootModel { get; set; }

        EventCallback RefreshParentForm { get; set; }
    }
}
