using System.ComponentModel.DataAnnotations;

namespace MyApp.Common.Enums;

public enum FormAction
{
    ActionUnknow,
    ActionInsert,
    ActionUpdate,
    ActionClone
}

public enum SNEnum
{
    [Display(Name = "Si")]
    S,
    [Display(Name = "No")]
    N
}

/// <summary>
/// Valor SN per als desplegables: el tipus i el text que es mostra.
/// </summary>
public record SNTypeWrapper
{
    public SNEnum Type { get; set; }
    public string DisplayText { get; set; }
}

public enum AdsAvisosEnum
{
    RegistreNoVàlid
}

public enum AdsToastLevel
{
    Success,
    Error
}
