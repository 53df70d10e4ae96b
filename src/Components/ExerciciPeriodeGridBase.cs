/*
 * Base for the period grid component, feeding the injected controller in the order Blazor calls
 * its lifecycle methods. Initialization subscribes StateHasChanged to the controller's
 * OnStateChanged event. Every parameter update then copies RootModel and the parent refresh
 * callback into the controller. After the first render the controller loads the grid, which
 * depends on RootModel having already been set during parameter setting. Disposal removes the
 * subscription.
 */
using MyApp.Exercicis.StdFormPlugin.Controllers;
using Microsoft.AspNetCore.Components;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Common.Enums;

namespace MyApp.Exercicis.StdFormPlugin.Components
{
    public class ExerciciPeriodeGridBase : ComponentBase, IDisposable
    {
        // Injecció
        [Inject]
        public IExerciciPeriodeGridController Controller { get; set; }

        // Paràmetres
        [Parameter]
        public ExerciciRootModel RootModel { get; set; } = default!;
        [Parameter]
        public EventCallback RefreshParentForm { get; set; }

        // Propietats
        private bool _disposed = false;

        // Mètodes - Overrides
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            if (Controller != null)
            {
                // Subscribed once, so every OnStateChanged the controller raises, including the
                // one at the end of InitGridAsync, re-renders this component.
                Controller.OnStateChanged += StateHasChanged;
            }
        }
        protected override async Task OnParametersSetAsync()
        {
            await base.OnParametersSetAsync();
            // With a null RootModel the controller keeps whatever it had before, and InitGridAsync
            // would then return without loading.
            if (Controller == null || RootModel == null) return;
            // Runs on every parameter update so the controller follows the parent's current model.
            // It does not reload the grid by itself.
            Controller.RootModel = RootModel;
            Controller.RefreshParentForm = RefreshParentForm;
        }
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            await base.OnAfterRenderAsync(firstRender);
            // The load happens once, on the first render. Later reloads are started by the
            // controller itself, for example when the popup closes.
            if (!firstRender || Controller == null) return;
            
            // El següent codi d'inicialitzar la graella, s'ha de fer en el component Render
            // (ja que s'ha de fer StateHasChanged i en el OnInitializedAsync encara no està disponible el component render)
            await Controller.InitGridAsync();
        }

        // Destructor
        ~ExerciciPeriodeGridBase()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && Controller != null)
                {
                    // Detaches the handler so the controller stops invoking StateHasChanged on
                    // this component.
                    Controller.OnStateChanged -= StateHasChanged;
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
