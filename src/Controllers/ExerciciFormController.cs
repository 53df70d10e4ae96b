/*
 * Drives the full-page form that creates, clones, edits and deletes one exercise record, keeping
 * the UI state the page binds to. InitFormAsync loads the combo data and a model from the facade
 * for the chosen action, then subscribes to the model's PropertyChanged so that any edit marks the
 * form dirty. The save, delete and close handlers call the facade, show a toast built from the
 * Result, and update the flags. Every flag change goes through SetUIFlags, and each call passes
 * the current value for each flag it leaves alone. Closing always navigates back to the exercise
 * list.
 */
using AutoMapper;
using DevExpress.Blazor;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
using MyApp.Common.Exceptions;
using MyApp.Common.Models;
using MyApp.Common.Services;
using MyApp.Common.Wrapper;
using MyApp.Domain.Entities;
using MyApp.Exercicis.StdFormPlugin.Data.Models;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Exercicis.StdFormPlugin.Facades;
using MyApp.Exercicis.StdSharedPlugin.App.Translations;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;
using MyApp.Facade.UI.Abstractions;
using System.ComponentModel;

namespace MyApp.Exercicis.StdFormPlugin.Controllers;

/// <summary>
/// The same instance holds the edit model, the root model for subforms, and all visibility flags,
/// so each handler works on whatever the previous call left behind.
/// </summary>
public class ExerciciFormController : IExerciciFormController, IBaseFormController<ExerciciModel, ExerciciRootModel>, IGuardarFormController, IEliminarFormController, IDisposable
{
    //--Services
    private IAdsToastService _toastService { get; set; } //Per mostrar missatges..
    //--Facades
    private IExerciciFormFacade _facade { get; set; } //Per obtenir dades
    //--Traduccions
    private IStringLocalizer<ExercicisTranslation> _trad { get; set; }

    //--Navigation
    private NavigationManager _navigationManager { get; set; }

    //--Dades per combos
    public List<MyApp.Common.Enums.SNTypeWrapper> SNEnumDataSource { get; private set; }

    // Event per avisar que s'ha de repintar el component
    public event Action? OnFormStateChanged;

    // Estat privat del formulari
    private FormAction _formAction { get; set; } = FormAction.ActionUnknow;

    /// <summary>
    /// Llista de getters i setters pel control de l'apareixença de la pàgina
    /// </summary>       
    public bool IsLoadingForm { get; set; }
    public int ActiveTabIndex { get; set; } = 0;
    public bool ExpandGroups { get; set; } = false;
    public ExerciciModel EditModel { get; set; }
    public ExerciciRootModel RootModel { get; set; }

    public bool MostrarSortirPopupVisible { get; set; } = false;
    public EventCallback OnFormIsClosing
    {
        // Both the getter and the setter throw a LogicException. This form closes by navigating to
        // the list, so no caller-supplied closing callback is read or stored.
        get => throw new LogicException($"Operació {nameof(OnFormIsClosing)} invàlida per el component formulari d'Exercici!",LogLevel.Error);//callback funcio
        set => throw new LogicException($"Operació {nameof(OnFormIsClosing)} invàlida per el component formulari d'Exercici!", LogLevel.Error);//callback funcio
    }
    public bool IsValidationFlyoutButtonVisible { get; set; } = false;
    public bool IsValidationFlyoutOpen { get; set; } = false;

    public bool IsDirty { get; set; } = false;
    public bool IsEliminarModelButtonEnabled { get; set; } = false;
    public bool MostrarEliminarModelPopupVisible { get; set; } = false;
    #region Constructors i destructors
    public ExerciciFormController(
        IAdsToastService toastService
        , IExerciciFormFacade facade
        , IStringLocalizer<ExercicisTranslation> trad
        , NavigationManager navigationManager)
    {
        // Each injected dependency is required, and a null argument stops construction with an
        // ArgumentNullException.
        _toastService = toastService  ?? throw new ArgumentNullException("ToastService not injected");
        _facade = facade ?? throw new ArgumentNullException("Facade not injected");
        _trad = trad ?? throw new ArgumentNullException("Trad not ijected");
        _navigationManager = navigationManager ?? throw new ArgumentNullException("NavigationManager not ijected");

        // Creem l'instància amb l'estat inicial
        EditModel = new ExerciciModel();
    }
    /// <summary>
    /// Set once by Dispose(bool), so later Dispose calls do nothing.
    /// </summary>
    private bool _disposed = false;
    #endregion
    #region Mètodes privats
    /// <summary>
    /// Assigns all eight flags at once. To change one flag, callers pass the current property
    /// values for the rest, so argument order matters: a swapped pair silently flips the wrong
    /// flags.
    /// </summary>
    private void SetUIFlags(bool mostrarSortirPopupVisible,
                         bool mostrarEliminarModelPopupVisible,
                         bool isEliminarModelButtonEnabled,
                         bool isDirty,
                         bool expandGroups,
                         bool isLoadingForm,
                         bool isValidationFlyoutOpen,
                         bool isValidationFlyoutButtonVisible)
    {
        MostrarSortirPopupVisible = mostrarSortirPopupVisible;
        MostrarEliminarModelPopupVisible = mostrarEliminarModelPopupVisible;
        IsEliminarModelButtonEnabled = isEliminarModelButtonEnabled;
        IsDirty = isDirty;
        ExpandGroups = expandGroups;
        IsLoadingForm = isLoadingForm;
        IsValidationFlyoutOpen = isValidationFlyoutOpen;
        IsValidationFlyoutButtonVisible = isValidationFlyoutButtonVisible;
    }
    #endregion
    #region Mètodes públics
    /// <summary>
    /// The form is read-only only when editing an existing record whose CodiTancat is S. For
    /// example, Update with S gives true, while Insert or Clone with S gives false, so a new record
    /// is never locked.
    /// </summary>
    public bool GetIsFormReadOnly() => _formAction == FormAction.ActionUpdate && EditModel != null && EditModel.CodiTancat == SNEnum.S ? true : false;
    /// <summary>
    /// The code field is editable for Insert and Clone but locked once the record exists.
    /// </summary>
    public bool GetIsCodiReadOnly() => _formAction == FormAction.ActionUpdate ? true : false;
    public bool GetCanSave() => IsDirty;

    public bool GetDependentTabsVisible() => _formAction == FormAction.ActionUpdate ? true : false;
    public bool GetTancarPopupVisible() => MostrarSortirPopupVisible;
    /// <summary>
    /// Yields the translated label, then CodiExercici and NomExercici, for example "Label: 5 -
    /// Name". A null EditModel leaves both parts empty.
    /// </summary>
    public string SetejaToolbarTitle() => $"{this.BuscarTrad(nameof(ExercicisTranslation.Exercici))}: {EditModel?.CodiExercici} - {EditModel?.NomExercici}";
    //Sessio
    public async System.Threading.Tasks.Task<bool> ValidaRegistreExisteixPerSessioAsync(Guid id)
    {
        return await _facade.ValidaRegistreExisteixPerSessioAsync(id);
    }

    #region Init form
    /// <summary>
    /// Inici en cas de obrir amb una acció de modificar
    /// </summary>        
    public async Task InitFormAsync(FormAction formAction, Guid id)
    {
        //Assignem l'acció
        _formAction = formAction;
        // Expands the groups and turns on the loading flag before any awaited call, so the page
        // shows a loading state while the data is fetched.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, true, true, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        //Carreguem desplegables
        SNEnumDataSource = await _facade.SNEnumCmbDataAsync();

        ExerciciModel? model = null;
        // Only one of these three branches can match. Any other action, such as ActionUnknow,
        // leaves the model null and ends in CloseFormAsync.
        if (_formAction == FormAction.ActionInsert) model = await InitAltaModelAsync();
        if (_formAction == FormAction.ActionUpdate) model = await InitModificarModelAsync(id);
        if (_formAction == FormAction.ActionClone) model = await InitClonarModelAsync(id);

        if (model != null)
        {
            EditModel = model;
            // RootModel is rebuilt from the new EditModel, so it must run after the assignment
            // above.
            RefreshRootModel();
            SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, false, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        }
        else
        {
            // A failed or unmatched load returns the user to the list instead of showing an empty
            // form.
            await CloseFormAsync();
        }
    }
    public async Task RefreshFormAsync()
    {
        // Reloads by the current Id. If the facade returns null, the old EditModel stays, and
        // RootModel is rebuilt from it.
        await RefreshModelModificatAsync(EditModel.Id);
        RefreshRootModel();
    }
    //---
    /// Inicialitza un nou ExerciciModel que es el que utilitza el formulari per tranpasar entre 
    /// el formulari i el controller.
    /// Fem un vincle amb l'event OnViewModelPropertyChangedEventHandler per a controlar qualsevol
    /// canvi i activar el botó Desar del formulari
    private async Task<ExerciciModel> InitAltaModelAsync()
    {
        var model = await _facade.InitAltaModelAsync();
        // The subscription is what lets edits set IsDirty and enable saving. A null model is
        // returned unchanged, and the caller then closes the form.
        if (model != null) model.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChangedEventHandler);
        return model;
    }

    private async Task<ExerciciModel?> InitModificarModelAsync(System.Guid id)
    {
        var model = await _facade.InitModificarModelAsync(id);
        if (model != null)
        {
            model.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChangedEventHandler);
            // The delete button is enabled only on the edit path, because new or cloned records
            // have nothing to delete yet.
            CanEliminarModel();
        }
        return model;
    }
    private void CanEliminarModel()
    {
        //Widgets toolbar
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, true, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    }
    //---
    /// Inicialitza un nou ExerciciModel per a Cloar un registre existent que
    /// es el que utilitza el formulari per tranpasar entre 
    /// el formulari i el controller.
    /// Fem un vincle amb l'event OnViewModelPropertyChangedEventHandler per a controlar qualsevol
    /// canvi i activar el botó Desar del formulari
    private async Task<ExerciciModel?> InitClonarModelAsync(System.Guid id)
    {
        var model = await _facade.InitClonarModelAsync(id);
        if (model != null)
        {
            model.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChangedEventHandler);
        }
        return model;
    }
    //---
    //CALLBACKS
    private async void OnViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
    {
        // Any property change marks the form dirty and disables the delete button. Delete stays
        // unavailable until a successful save sets it back to true.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, false, true, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    }
    //---
    //--
    //-1 creem el RootModel per a els subformularis
    private void RefreshRootModel()
    {
        // A fresh instance is created each time, so subforms get the current company and exercise
        // keys and the closed flag rather than a stale copy.
        RootModel = new ExerciciRootModel
        {
            PkeysDto = new ExerciciPkeysReq { CodiEmpresa = EditModel.CodiEmpresa, CodiExercici = EditModel.CodiExercici },
            Tancat = EditModel.CodiTancat
        };
    }
    #endregion Init Form
    #region Handlers

    //Controla l'alta
    private async Task<Result<int>> AltaNouModelHandlerAsync()
    {
        // Returns 0 with the first facade message on failure, and 1 on success.
        Result<AltaExerciciRes> response = await _facade.AltaModelAsync(EditModel);
        if (!response.Succeeded) return await Result<int>.FailAsync(0, response.Messages.FirstOrDefault());
        // Switches the URL to the new record's edit route. InitFormAsync then reloads it as an
        // Update, which enables delete and makes the code read-only.
        _navigationManager.NavigateTo($"/exercici_form/{response.Data.Id}", forceLoad: false, replace: false);
        //Re-inicialitza el formulari!
        await InitFormAsync(FormAction.ActionUpdate, response.Data!.Id);
        return await Result<int>.SuccessAsync(1, response.Messages.FirstOrDefault());

    }
    //Controla la modificació
    private async Task<Result<int>> ModificarModelHandlerAsync()
    {
        Result<ModificarExerciciRes> response = await _facade.ModificarModelAsync(EditModel);
        if (!response.Succeeded) return await Result<int>.FailAsync(0, response.Messages.FirstOrDefault());
        return await Result<int>.SuccessAsync(1, response.Messages.FirstOrDefault());

    }
    private async Task RefreshModelModificatAsync(Guid id)
    {
        // Fetches the saved record so the form shows values as stored. The handler is attached to
        // the new instance, so edits keep marking it dirty.
        var model = await _facade.InitModificarModelAsync(id);
        if (model != null)
        {
            EditModel = model;
            EditModel.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChangedEventHandler);
        }
    }
    private async Task<Result<int>> EliminarModelHandlerAsync()
    {
        Result<EliminarExerciciRes> response = await _facade.EliminarModelAsync(EditModel);
        if (!response.Succeeded) return await Result<int>.FailAsync(0, response.Messages.FirstOrDefault());
        return await Result<int>.SuccessAsync(1, response.Messages.FirstOrDefault());
    }
    private void DisplayToast(Result<int> result)
    {
        // ResultToastModel turns the Result into the text and level shown in the toast.
        ResultToastModel resultToast = new(result);
        _toastService.ShowToast(resultToast.ResultDescription, resultToast.AdsToastLevel);
    }
    private async Task CloseFormAsync()
    {
        // Clears the loading flag first, so a close that follows a failed load does not leave the
        // loading state on.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, false, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        // The reloadSettings=true query is passed to the list page on every exit from this form.
        _navigationManager.NavigateTo(
             "/exercicis?reloadSettings=true",
             forceLoad: false,
             replace: false
         );
         await System.Threading.Tasks.Task.CompletedTask;

    }
    #endregion Handlers
    //-Altres mètodes
    //--Localitzador
    public string BuscarTrad(string trad) => _trad[trad];
    /// <summary>
    /// Inverts only ExpandGroups. The next two methods toggle or close the validation flyout in the
    /// same way.
    /// </summary>
    public void CanviarEstatGroups() => SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, !ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    public void CanviarEstatValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, !IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
    public void TancarValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, false, IsValidationFlyoutButtonVisible);
    //---
    /// <summary>
    /// Aquest mètode s'ha de cridar des del mateix formulari al fer el canvi
    /// usant un callback
    /// </summary>   
    public void AutoemplenaCamps(MouseEventArgs args)
    {
        // Skipped when no exercise code is entered yet (0) or the exercise is closed, so a locked
        // record is never filled in.
        if (EditModel.CodiExercici == 0 || EditModel.CodiTancat == SNEnum.S) return;

        EditModel.NomExercici = $"{BuscarTrad(nameof(ExercicisTranslation.Exercici))} {EditModel.CodiExercici}";
        // CodiExercici is used as a calendar year: the start date is January 1 and the end and
        // limit dates are December 31 of that year. A code outside 1 to 9999 makes the DateTime
        // constructor throw.
        EditModel.DataInici = new DateTime(EditModel.CodiExercici, 1, 1);
        EditModel.DataFi = new DateTime(EditModel.CodiExercici, 12, 31);
        EditModel.DataLimit = new DateTime(EditModel.CodiExercici, 12, 31);
    }
    //------
    //Botons del formulari
    public async Task HandleValidSubmitAsync()
    {
        // Nothing is sent when there are no changes.
        if (!IsDirty) return;
        // Closes the validation flyout and hides its button before saving, since the submit was
        // valid.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, false, false);

        Result<int> dbResult;

        // Clone creates a new record just like Insert; only Update modifies in place.
        if (_formAction == FormAction.ActionInsert || _formAction == FormAction.ActionClone)
        {
            dbResult = await AltaNouModelHandlerAsync();
        }
        else
        {
            dbResult = await ModificarModelHandlerAsync();
            if (dbResult.Succeeded)
            {
                // After a successful update the record is reloaded and RootModel rebuilt, so
                // subforms see any key or closed-flag change.
                await RefreshModelModificatAsync(EditModel.Id);
                RefreshRootModel();
            }
        }
        // The toast is shown for both outcomes. On failure the flags stay as they are, so the form
        // remains dirty and can be saved again.
        DisplayToast(dbResult);
        if (dbResult.Succeeded)
        {
            // A successful save clears the dirty flag and enables delete again.
            SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, true, false, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        }
    }
    public async Task HandleInvalidSubmitAsync()
    {
        // The localizer is keyed by this literal text, which is shown as-is when no translation
        // exists. The -1 code marks a validation failure, distinct from the facade's 0.
        Result<int> result = await Result<int>.FailAsync(-1, this._trad["Registre invàlid, revisa els camps!"]);
        DisplayToast(result);
        // Expands the groups and shows the validation flyout button so the user can reach the
        // invalid fields.
        SetUIFlags(MostrarSortirPopupVisible, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, true, IsLoadingForm, IsValidationFlyoutOpen, true);
        return;
    }
    //Esborrar model
    public async Task EliminarModelAsync()
    {
        // Only opens the confirmation popup; the record is deleted only in
        // OnAcceptEliminarModelAsync.
        SetUIFlags(MostrarSortirPopupVisible, true, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        await System.Threading.Tasks.Task.CompletedTask;
    }
    public async Task OnAcceptEliminarModelAsync()
    {
        // On failure the toast shows the error and the confirmation popup stays open.
        Result<int> result = await EliminarModelHandlerAsync();
        DisplayToast(result);
        if (result.Succeeded)
        {
            // On success the popup is hidden and the form closes, because the record no longer
            // exists.
            SetUIFlags(MostrarSortirPopupVisible, false, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
            await CloseFormAsync();
            return;
        }
    }
    public async Task OnRejectEliminarModelAsync()
    {
        SetUIFlags(MostrarSortirPopupVisible, false, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        await System.Threading.Tasks.Task.CompletedTask;
    }
    //-- Sortir del form
    public async Task TancarFormAsync()
    {
        // Unsaved changes open the exit confirmation; otherwise the form closes at once.
        if (IsDirty)
        {
            SetUIFlags(true, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
            await System.Threading.Tasks.Task.CompletedTask;
        }
        else
        {
            await CloseFormAsync();//Fa neteja del formulari!
        }
    }
    public async Task OnAcceptTancarAsync()
    {
        // Confirming the exit discards unsaved edits and returns to the list.
        await CloseFormAsync();//Fa neteja del formulari!
    }
    public async Task OnRejectTancarAsync()
    {
        // Declining hides the popup and keeps the form and its dirty edits.
        SetUIFlags(false, MostrarEliminarModelPopupVisible, IsEliminarModelButtonEnabled, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible);
        await System.Threading.Tasks.Task.CompletedTask;
    }
    //-- Esdeveniments comboboxes
    public async Task OnDropDownSNVisibleChangedAsync(bool value)
    {
        if (value)
        {
            // The combo list is reloaded from the facade each time the dropdown opens; closing it
            // (false) does nothing.
            SNEnumDataSource = await _facade.SNEnumCmbDataAsync();
        }
    }
    #endregion
    #region Dispose Pattern

    ~ExerciciFormController()
    {
        // Called from the finalizer with false, so the managed EditModel is not touched during
        // garbage collection.
        Dispose(false);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // 🔴 FONAMENTAL: Desscrivim l'event per evitar fuites de memòria
                if (EditModel != null)
                {
                    // Only the handler on the current EditModel is detached here.
                    EditModel.PropertyChanged -= OnViewModelPropertyChangedEventHandler;
                }

            }

            _disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        // After an explicit dispose the finalizer is no longer needed.
        GC.SuppressFinalize(this);
    }
    #endregion Dispose Pattern
}
