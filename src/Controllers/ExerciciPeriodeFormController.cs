/*
 * Drives a popup form that edits one period of an exercise, opened from a parent that supplies the
 * root model, the action, the period keys and a closing callback. InitFormAsync loads the period
 * only for ActionUpdate and subscribes to PropertyChanged so edits set IsDirty. Saving calls the
 * facade's modify and reloads the period. Closing hides the popup, asks for confirmation first
 * when there are unsaved changes, then invokes the parent's callback. All flag changes go through
 * SetUIFlags.
 */
using AutoMapper;
using DevExpress.Blazor;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using MyApp.BlazorServer.Abstractions.ViewControllers;
using MyApp.Common.Enums;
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
/// Unlike the exercise form, this controller has no create or delete path and never navigates; the
/// parent owns what happens after close.
/// </summary>
public class ExerciciPeriodeFormController : IExerciciPeriodeFormController, IPopupController, IBaseFormController<ExerciciPeriodeModel, ExerciciRootModel>, IGuardarFormController, IDisposable
{
    //--Services
    private IAdsToastService _toastService { get; set; } //Per mostrar missatges..
    //--Facades
    private IExerciciPeriodeFormFacade _facade { get; set; } //Per obtenir dades
    //--Traduccions
    private IStringLocalizer<ExercicisTranslation> _trad { get; set; }

    // Event per avisar que s'ha de repintar el component
    public event Action? OnFormStateChanged;

    // Estat privat del formulari
    private MyApp.Common.Enums.FormAction _formAction { get; set; } = MyApp.Common.Enums.FormAction.ActionUnknow;
    /// <summary>
    /// Backs GetPopupVisible: set true when the form opens and false in CloseFormAsync.
    /// </summary>
    private bool _showPopupForm { get; set; } = false;

    /// <summary>
    /// Llista de getters i setters pel control de l'apareixença de la pàgina
    /// </summary>       
    public bool IsLoadingForm { get; set; }
    public int ActiveTabIndex { get; set; } = 0;
    public bool ExpandGroups { get; set; } = false;
    public ExerciciPeriodeModel EditModel { get; set; }
    public ExerciciRootModel RootModel { get; set; }

    public bool MostrarSortirPopupVisible { get; set; } = false;
    public EventCallback OnFormIsClosing { get; set; }
    public bool IsValidationFlyoutButtonVisible { get; set; } = false;
    public bool IsValidationFlyoutOpen { get; set; } = false;

    public bool IsDirty { get; set; } = false;

    #region Constructors i destructors
    public ExerciciPeriodeFormController(
        IAdsToastService toastService
        , IExerciciPeriodeFormFacade facade
        , IStringLocalizer<ExercicisTranslation> trad)
    {
        _toastService = toastService ?? throw new ArgumentNullException("ToastService not ijected");
        _facade = facade ?? throw new ArgumentNullException("Facade not ijected");
        _trad = trad ?? throw new ArgumentNullException("Trad not ijected");

        EditModel = new ExerciciPeriodeModel();
    }
    private bool _disposed = false;
    #endregion
    #region Mètodes privats
    /// <summary>
    /// Each call must pass the current value for every flag it does not mean to change, including
    /// showPopup, or the popup hides.
    /// </summary>
    private void SetUIFlags(bool mostrarSortirPopupVisible,
                         bool isDirty,
                         bool expandGroups,
                         bool isLoadingForm,
                         bool isValidationFlyoutOpen,
                         bool isValidationFlyoutButtonVisible,
                         bool showPopup)
    {
        MostrarSortirPopupVisible = mostrarSortirPopupVisible;
        IsDirty = isDirty;
        ExpandGroups = expandGroups;
        IsLoadingForm = isLoadingForm;
        IsValidationFlyoutOpen = isValidationFlyoutOpen;
        IsValidationFlyoutButtonVisible = isValidationFlyoutButtonVisible;

        _showPopupForm = showPopup;
    }
    #endregion
    #region Mètodes públics
    public bool GetPopupVisible() => _showPopupForm;
    public bool GetCanSave() => IsDirty;
    public bool GetDependentTabsVisible() => _formAction == FormAction.ActionUpdate ? true : false;
    public bool GetTancarPopupVisible() => MostrarSortirPopupVisible;
    /// <summary>
    /// Read-only when a RootModel is set and the period's own Tancat flag is true.
    /// </summary>
    public bool GetIsFormReadOnly() => RootModel != null && EditModel.Tancat ? true : false;

    #region Init form
    /// <summary>
    /// Inici en cas de obrir amb una acció de modificar
    /// </summary>        
    public async Task InitFormAsync(
        ExerciciRootModel rootModel
        , MyApp.Common.Enums.FormAction formAction
        , ExerciciPeriodePkeysReq pkeys
        , EventCallback onFormIsClosing)
    {
        // Stored before anything else, because the close path below invokes OnFormIsClosing and
        // needs the parent's callback.
        RootModel = rootModel;
        OnFormIsClosing = onFormIsClosing;

        //Assignem l'acció
        _formAction = formAction;
        // Opens the popup at once, with groups expanded and the loading flag on, while the period
        // is fetched.
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, true, true, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, true);

        ExerciciPeriodeModel? model = null;

        //FormAction.ActionInsert Mai per a aquest formulari
        if (formAction == FormAction.ActionUpdate) model = await InitModificarModelAsync(pkeys);

        if (model != null)
        {
            EditModel = model;
            // Passes _showPopupForm as is so the popup stays open while only the loading flag is
            // cleared.
            SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, false, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);

        }
        else
        {
            await CloseFormAsync();
        }
    }

    private async Task<ExerciciPeriodeModel?> InitModificarModelAsync(ExerciciPeriodePkeysReq pkeys)
    {
        // The period is looked up by company, exercise and period codes.
        var model = await _facade.InitModificarModelAsync(pkeys.CodiEmpresa, pkeys.CodiExercici, pkeys.CodiPeriode);
        if (model != null)
        {
            model.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChangedEventHandler);
        }
        return model;
    }
    //CALLBACKS
    private async void OnViewModelPropertyChangedEventHandler(object sender, PropertyChangedEventArgs e)
    {
        // Any edit on the bound model marks the form dirty, which GetCanSave reports.
        SetUIFlags(MostrarSortirPopupVisible, true, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
    }

    #endregion Init Form
    #region Handlers

    /// <summary>
    /// Només per a cridar a modificar
    /// </summary>
    private async Task<Result<int>> ModificarModelHandlerAsync()
    {
        Result<ModificarExerciciPeriodeRes> response = await _facade.ModificarModelAsync(EditModel);
        if (!response.Succeeded) return await Result<int>.FailAsync(0, response.Messages.FirstOrDefault());
        //Recupera les dades incloent el Label informat per si mateix..
        await RefreshModelModificatAsync(EditModel.CodiEmpresa, EditModel.CodiExercici, EditModel.CodiPeriode);

        return await Result<int>.SuccessAsync(1, response.Messages.FirstOrDefault());
    }
    private async Task RefreshModelModificatAsync(int codiEmpresa, int codiExercici, int codiPeriode)
    {
        var model = await _facade.InitModificarModelAsync(codiEmpresa, codiExercici, codiPeriode);
        if (model != null)
        {
            EditModel = model;
            EditModel.PropertyChanged += new PropertyChangedEventHandler(OnViewModelPropertyChangedEventHandler);
        }
    }
    private void DisplayToast(Result<int> result)
    {
        ResultToastModel resultToast = new(result);
        _toastService.ShowToast(resultToast.ResultDescription, resultToast.AdsToastLevel);
    }
    public async Task PopupClosingAsync(PopupClosingEventArgs args)
    {
        // Cancels the popup's own close so every close, including the popup's own close, goes
        // through the dirty check in TancarFormAsync.
        args.Cancel = true;
        await TancarFormAsync();
    }
    private async Task CloseFormAsync()
    {
        // Hides the popup and clears loading before notifying the parent, so the flags are settled
        // when the callback runs.
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, false, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, false);
        await OnFormIsClosing.InvokeAsync();
    }
    #endregion Handlers
    //-Altres mètodes
    //--Localitzador
    public string BuscarTrad(string trad) => _trad[trad];
    public void CanviarEstatGroups() => SetUIFlags(MostrarSortirPopupVisible, IsDirty, !ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
    public void CanviarEstatValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, IsLoadingForm, !IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
    public void TancarValidationFlyout() => SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, IsLoadingForm, false, IsValidationFlyoutButtonVisible, _showPopupForm);
    //------
    //Botons del formulari
    public async Task HandleValidSubmitAsync()
    {
        // Nothing is sent when there are no changes; the flyout and its button are hidden before
        // saving.
        if (!IsDirty) return;
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, ExpandGroups, IsLoadingForm, false, false, _showPopupForm);

        Result<int> dbResult = await ModificarModelHandlerAsync();

        DisplayToast(dbResult);
        // On success the dirty flag is cleared but the popup stays open. On failure the flags stay
        // as they are.
        if (dbResult.Succeeded)
        {
            SetUIFlags(MostrarSortirPopupVisible, false, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
        }
    }
    public async Task HandleInvalidSubmitAsync()
    {
        Result<int> result = await Result<int>.FailAsync(-1, this._trad["Registre invàlid, revisa els camps!"]);
        DisplayToast(result);
        // Expands groups and shows the validation flyout button so the invalid fields can be
        // found.
        SetUIFlags(MostrarSortirPopupVisible, IsDirty, true, IsLoadingForm, IsValidationFlyoutOpen, true, _showPopupForm);
        return;
    }

    //-- Sortir del form
    public async Task TancarFormAsync()
    {
        // Unsaved changes show the exit confirmation instead of closing; otherwise the popup
        // closes and the parent is notified.
        if (IsDirty)
        {
            SetUIFlags(true, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
            await System.Threading.Tasks.Task.CompletedTask;
        }
        else
        {
            await CloseFormAsync();//Fa neteja del formulari!
        }
    }
    public async Task OnAcceptTancarAsync()
    {
        await CloseFormAsync();//Fa neteja del formulari!
    }
    public async Task OnRejectTancarAsync()
    {
        // Declining the exit hides the confirmation and keeps the popup and its edits.
        SetUIFlags(false, IsDirty, ExpandGroups, IsLoadingForm, IsValidationFlyoutOpen, IsValidationFlyoutButtonVisible, _showPopupForm);
        await System.Threading.Tasks.Task.CompletedTask;
    }
    #endregion
    #region Dispose Pattern

    ~ExerciciPeriodeFormController()
    {
        Dispose(false);
    }

    /// <summary>
    /// Standard dispose pattern: the finalizer passes false, while Dispose() passes true and
    /// detaches the change handler from the current EditModel once.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                // 🔴 FONAMENTAL: Desscrivim l'event per evitar fuites de memòria
                if (EditModel != null)
                {
                    EditModel.PropertyChanged -= OnViewModelPropertyChangedEventHandler;
                }

            }

            _disposed = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
    #endregion Dispose Pattern
}
