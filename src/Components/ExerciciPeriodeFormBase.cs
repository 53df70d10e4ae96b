/*
 * Base for a popup form that passes its root model, popup action, period keys and closing callback
 * to an injected controller. The component subscribes its StateHasChanged to the controller's
 * OnFormStateChanged event, so changes made inside the controller trigger a re-render. That
 * subscription is removed on explicit disposal.
 */
using MyApp.Exercicis.StdFormPlugin.Controllers;
using Microsoft.AspNetCore.Components;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using MyApp.Common.Enums;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Components
{
    public class ExerciciPeriodeFormBase : ComponentBase, IDisposable
    {
        // Injecció
        [Inject]
        public IExerciciPeriodeFormController Controller { get; set; }

        // Paràmetres
        [Parameter]
        public ExerciciRootModel RootModel { get; set; } = default!;
        [Parameter]
        public FormAction PopupFormAction { get; set; } = default!;
        [Parameter]
        public ExerciciPeriodePkeysReq Pkeys { get; set; } = default!;
        [Parameter]
        public EventCallback OnFormIsClosing { get; set; }

        // Propietats
        private bool _disposed = false;

        // Mètodes - Overrides
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            // Both the controller and RootModel are required. If either is missing, there is no
            // subscription and no initialization.
            if (Controller != null && RootModel != null)
            {
                // Subscribing before InitFormAsync lets state changes raised during initialization
                // already refresh the view.
                Controller.OnFormStateChanged += StateHasChanged;

                await Controller.InitFormAsync(RootModel, PopupFormAction, Pkeys, OnFormIsClosing);
            }
        }

        // Destructor
        ~ExerciciPeriodeFormBase()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // Only an explicit dispose touches the controller. The finalizer path leaves
                // managed objects alone.
                if (disposing && Controller != null)
                {
                    // Removing the handler drops the controller's reference to this component, so
                    // the controller no longer asks it to re-render.
                    Controller.OnFormStateChanged -= StateHasChanged;
                }
                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }

}
