using DevExpress.Blazor;
using DevExpress.Data.Linq;
using Microsoft.AspNetCore.Components;
using MyApp.Common.Enums;

namespace MyApp.BlazorServer.Abstractions.ViewControllers;

/// <summary>Controlador d'un formulari: el model, l'estat de la pàgina i el tancament.</summary>
public interface IBaseFormController<TModel, TRootModel>
{
    event Action OnFormStateChanged;
    bool IsLoadingForm { get; set; }
    int ActiveTabIndex { get; set; }
    TModel EditModel { get; set; }
    TRootModel RootModel { get; set; }
    EventCallback OnFormIsClosing { get; set; }
    string BuscarTrad(string trad);
    void CanviarEstatGroups();
    bool GetIsFormReadOnly();
    bool GetDependentTabsVisible();
    bool GetTancarPopupVisible();
    Task TancarFormAsync();
    Task OnAcceptTancarAsync();
    Task OnRejectTancarAsync();
}

/// <summary>Formulari que desa: submit i errors de validació.</summary>
public interface IGuardarFormController
{
    bool IsValidationFlyoutButtonVisible { get; set; }
    bool IsValidationFlyoutOpen { get; set; }
    bool GetCanSave();
    Task HandleValidSubmitAsync();
    Task HandleInvalidSubmitAsync();
    void CanviarEstatValidationFlyout();
    void TancarValidationFlyout();
}

/// <summary>Formulari que elimina, amb confirmació.</summary>
public interface IEliminarFormController
{
    bool IsEliminarModelButtonEnabled { get; set; }
    bool MostrarEliminarModelPopupVisible { get; set; }
    Task EliminarModelAsync();
    Task OnAcceptEliminarModelAsync();
    Task OnRejectEliminarModelAsync();
}

/// <summary>Formulari en un popup.</summary>
public interface IPopupController
{
    bool GetPopupVisible();
    Task PopupClosingAsync(PopupClosingEventArgs args);
}

/// <summary>Controlador d'una graella.</summary>
public interface IBaseGridController
{
    event Action OnStateChanged;
    EntityInstantFeedbackSource DataSource { get; set; }
    IGrid GridRef { get; set; }
    IReadOnlyList<string> KeyFieldNames { get; set; }
    bool IsLoadingGrid { get; set; }
    Task InitGridAsync();
    string BuscarTrad(string trad);
}

/// <summary>Graella que modifica les seves files.</summary>
public interface IModificarGridController
{
    bool CanModificarRecord();
    Task ModificarModelAsync(object model);
}

/// <summary>Graella que obre un formulari en un popup.</summary>
public interface IShowPopupFormController
{
    bool ShowPopupForm { get; set; }
    FormAction PopupFormAction { get; set; }
    Task PopupFormIsClosedAsync();
}
