/*
 * Contract for the Blazor controller of the Exercici form. It adds save and delete to the base
 * form over ExerciciModel and ExerciciRootModel, plus setup by form action and id, a session
 * existence check, code read-only state, the toolbar title, click autofill and S/N dropdown
 * support.
 */
using Microsoft.AspNetCore.Components.Web;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MyApp.Exercicis.StdFormPlugin.Controllers
{
    public interface IExerciciFormController : IBaseFormController<ExerciciModel, ExerciciRootModel>, IGuardarFormController, IEliminarFormController {

        Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id);
        Task InitFormAsync(FormAction formAction, Guid id);
        Task RefreshFormAsync();
        bool GetIsCodiReadOnly();
        String SetejaToolbarTitle();

        void AutoemplenaCamps(MouseEventArgs args);
        List<SNTypeWrapper> SNEnumDataSource { get; }
        Task OnDropDownSNVisibleChangedAsync(bool value);
    }
}
