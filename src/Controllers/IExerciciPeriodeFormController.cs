/*
 * Contract for the popup form that edits one exercise period. InitFormAsync receives the parent
 * root model, the form action, the period keys and a closing callback.
 */
using Microsoft.AspNetCore.Components;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Controllers
{
    public interface IExerciciPeriodeFormController : IPopupController, IBaseFormController<ExerciciPeriodeModel, ExerciciRootModel>, IGuardarFormController
    {
        Task InitFormAsync(ExerciciRootModel rootModel, FormAction formAction, ExerciciPeriodePkeysReq pkeys, EventCallback onFormIsClosing);
    }
}
