/*
 * Base for a Blazor form page that hands the requested form action and record Id to an injected
 * controller when the page starts. If an Id is given, the controller must first confirm that the
 * record belongs to the active session. If it does not, the page navigates to a notice route and
 * the form is not initialized. Disposal only records that it has happened, because this class
 * holds no subscriptions.
 */
using Microsoft.AspNetCore.Components;
using MyApp.Exercicis.StdFormPlugin.Controllers;
using MyApp.Common.Enums;
using DevExpress.Blazor;

namespace MyApp.Exercicis.StdFormPlugin.Components
{
    public class ExerciciFormBase : ComponentBase, IDisposable
    {
        // Injecció
        [Inject]
        public IExerciciFormController Controller { get; set; }

        // Paràmetres
        [Parameter]
        public FormAction FormAction { get; set; } = default!;
        [Parameter]
        public Guid Id { get; set; } = default!;

        // Propietats
        public IList<DxButton> ButtonSlot1 { get; set; }
        public IList<DxButton> ButtonSlot2 { get; set; }
        [Inject]
        public NavigationManager NavigationManager { get; set; }

        // Propietats
        private bool _disposed = false;

        // Mètodes - Overrides
        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();
            if (Controller != null)
            {
                // Guid.Empty means no record is targeted, so session validation is skipped and the
                // form is initialized directly.
                if (Id != Guid.Empty)
                {
                    // Validar que l'id de l'usuari és l'usuari actiu
                    var isValidSessioModel = await Controller.ValidaRegistreExisteixPerSessioAsync(Id);
                    // The return stops InitFormAsync from running for a rejected record, even when
                    // NavigationManager is null and no redirect happens.
                    if (!isValidSessioModel) { NavigationManager?.NavigateTo($"/avis/{AdsAvisosEnum.RegistreNoVàlid}", false, false); return; }
                }
                await Controller.InitFormAsync(FormAction, Id);
            }
        }

        // Destructor
        ~ExerciciFormBase()
        {
            Dispose(false);
        }
        /// <summary>
        /// Only sets the flag, so repeated calls do nothing. The disposing branch releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing && Controller != null)
                {

                }
                _disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(disposing: true);
            // Stops the finalizer from running Dispose(false) again after an explicit dispose.
            GC.SuppressFinalize(this);
        }
    }
}
