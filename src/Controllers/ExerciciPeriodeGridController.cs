/*
 * Controller for the period grid of one exercise. It builds a DevExpress instant-feedback data
 * source from the facade's query for the RootModel's company and exercise. The composite key
 * expression comes from key names that the pkeys service provides at construction. InitGridAsync
 * loads the data, toggles the loading flag and raises OnStateChanged. ModificarModelAsync reads
 * the chosen row's key values through GridRef, stores them in PKeys and flags the popup in update
 * mode. PopupFormIsClosedAsync hides the popup, reloads the grid and then invokes the parent's
 * refresh callback. Disposal releases the current data source.
 */
using DevExpress.Data.Linq;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
using Microsoft.AspNetCore.Components;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Facades;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;
using DevExpress.Blazor;
using Microsoft.Extensions.Localization;
using MyApp.Common.Services;
using MyApp.Application.Infrastructure.Services;

namespace MyApp.Exercicis.StdFormPlugin.Controllers
{
    public class ExerciciPeriodeGridController : IExerciciPeriodeGridController, IDisposable
    {
        // Injecció
        private IStringLocalizer<ExercicisTranslation> _trad { get; set; }
        private IExerciciPeriodeGridFacade _facade { get; set; }
        private IAdsToastService _toastService { get; set; }

        // Propietats Bàsiques
        public EntityInstantFeedbackSource DataSource { get; set; }
        /// <summary>
        /// The component subscribes to this to call StateHasChanged.
        /// </summary>
        public event Action OnStateChanged; // Notifica al component per fer StateHasChanged

        // Propietats Grid_PropertiesSection
        public ExerciciPeriodePkeysReq PKeys { get; set; }
        public EventCallback RefreshParentForm { get; set; }
        public IGrid GridRef { get; set; }
        public IReadOnlyList<string> KeyFieldNames { get; set; }

        // Propietats Form
        public bool IsLoadingGrid { get; set; }
        public ExerciciRootModel RootModel { get; set; }

        // Propietats Popup
        public bool ShowPopupForm { get; set; }
        public FormAction PopupFormAction { get; set; }
        private bool _disposed = false;

        // Constructor
        public ExerciciPeriodeGridController(
            IExerciciPeriodeGridFacade facade,
            IStringLocalizer<ExercicisTranslation> trad,
            IAdsToastService toastService,
            IEntityPkeysSvc entityPkeysSvc)
        {
            // Every dependency is required. The constructor throws ArgumentNullException if any is
            // null.
            _facade = facade ?? throw new ArgumentNullException("Facade not ijected");
            _trad = trad ?? throw new ArgumentNullException("ApTrad not ijected");
            _toastService = toastService ?? throw new ArgumentNullException("ToastService not ijected");
            if (entityPkeysSvc == null) throw new ArgumentNullException("EntityPkeysSvc not ijected");
            // Key names are resolved once here and reused for every data source built later.
            KeyFieldNames = entityPkeysSvc.GetEntityPkeys("ExerciciPeriode");
        }

        // Controla la visualització del formulari i la càrrega de dades de la graella
        private void SetUIFlags(
            bool isLoadingGrid,
            bool showPopupForm)
        {
            // Callers pass the current value for the flag they are not changing. For example,
            // SetUIFlags(true, ShowPopupForm) only turns loading on.
            IsLoadingGrid = isLoadingGrid;
            ShowPopupForm = showPopupForm;
        }

        public async Task InitGridAsync()
        {
            // Without a root model or its keys there is nothing to filter by. The grid stays as it
            // is and no state change is raised.
            if (RootModel == null || RootModel.PkeysDto == null) return;
            SetUIFlags(true, ShowPopupForm);

            // The query is restricted to one company and one exercise, both taken from
            // RootModel.PkeysDto.
            var dataSource = await _facade.LoadDataSourceAsync(RootModel.PkeysDto.CodiEmpresa, RootModel.PkeysDto.CodiExercici);
            // The previous source is disposed before it is replaced, so repeated reloads leave
            // only one live source.
            DataSource?.Dispose();
            DataSource = new EntityInstantFeedbackSource(e =>
            {
                // The composite key is the key names joined by semicolons, so three names A, B and
                // C give "A;B;C".
                e.KeyExpression = String.Join(";", KeyFieldNames);
                e.QueryableSource = dataSource;
            });

            SetUIFlags(false, ShowPopupForm);
            // Raised after the loading flag is cleared, so the render shows the loaded state.
            OnStateChanged?.Invoke();
        }
        /// <summary>
        /// Editing is allowed only when a root model exists and its Tancat value is not S.
        /// </summary>
        public bool CanModificarRecord() => RootModel != null && RootModel.Tancat != SNEnum.S;

        /// <summary>
        /// Collects the row's values for each of the grid's key fields, in the grid's order.
        /// Returns an empty array when GridRef is not set.
        /// </summary>
        private object[] GetPkeyValues(object model)
        {
            var pkeys = Array.Empty<object>();
            if (GridRef != null)
            {
                var keyFieldNames = GridRef.KeyFieldNames;
                foreach (var keyFieldName in keyFieldNames)
                {
                    pkeys = pkeys.Append(GridRef.GetDataItemValue(model, keyFieldName)).ToArray();
                }
            }
            return pkeys;
        }
        public async Task PopupFormIsClosedAsync()
        {
            // The popup is hidden first, then the grid reloads, and the parent refresh runs only
            // after the reload finishes.
            SetUIFlags(IsLoadingGrid, false);
            await InitGridAsync();
            await RefreshParentForm.InvokeAsync();
        }
        /// <summary>
        /// Resolves a translation key through the localizer's indexer.
        /// </summary>
        public string BuscarTrad(string trad) => _trad[trad];
        public async Task ModificarModelAsync(object model)
        {
            // A null model changes nothing, and the popup stays closed.
            if (model != null)
            {
                PopupFormAction = FormAction.ActionUpdate;
                var pkeys = GetPkeyValues(model);
                // Positional casts require at least three int key values in the order company,
                // exercise, period. Fewer values make the indexing throw, and non-int values make
                // the cast throw.
                PKeys = new ExerciciPeriodePkeysReq
                {
                    CodiEmpresa = (int)pkeys[0],
                    CodiExercici = (int)pkeys[1],
                    CodiPeriode = (int)pkeys[2]
                };
                // Only the popup flag changes. The loading flag keeps its current value.
                SetUIFlags(IsLoadingGrid, true);
            }
            // There is no asynchronous work, so the task completes synchronously.
            await Task.CompletedTask;
        }

        // Destructor
        ~ExerciciPeriodeGridController()
        {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // The data source is released only on explicit disposal, not from the
                    // finalizer.
                    DataSource?.Dispose();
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
