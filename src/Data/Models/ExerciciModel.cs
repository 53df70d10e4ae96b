/*
 * Holds the editable fields of one exercici as a bindable model whose setters all go through the
 * base class's SetField. The Activat and Tancat wrapper properties feed their Type into
 * CodiActivat and CodiTancat, so setting a wrapper also updates the matching code. A null wrapper
 * falls back to S or N, the same values the code fields start with.
 */
using MyApp.Application.Infrastructure.Models;
using MyApp.Common.Enums;
using MyApp.Exercicis.StdFormPlugin.Data.Responses;
using MyApp.Exercicis.StdSharedPlugin.Data.Requests;

namespace MyApp.Exercicis.StdFormPlugin.Data.Models;

public class ExerciciModel : BaseModel
{
    private Guid id;
    private int codiEmpresa;
    private int codiExercici;
    private string nomExercici = string.Empty;
    private SNEnum codiActivat = SNEnum.S;
    private SNEnum codiTancat = SNEnum.N;
    /// <summary>
    /// The three dates start at the local time when the model is created, not at an empty date.
    /// </summary>
    private DateTime dataInici = DateTime.Now;
    private DateTime dataFi = DateTime.Now;
    private DateTime dataLimit = DateTime.Now;
    private SNTypeWrapper _activat;
    private SNTypeWrapper _tancat;

    /// <summary>
    /// Hides the base Id with a new Guid property so that it is set through SetField here.
    /// </summary>
    public new Guid Id
    {
        get => id;
        set => SetField(ref id, value);
    }

    public int CodiEmpresa
    {
        get => codiEmpresa;
        set => SetField(ref codiEmpresa, value);
    }

    public int CodiExercici
    {
        get => codiExercici;
        set => SetField(ref codiExercici, value);
    }

    public string NomExercici
    {
        get => nomExercici;
        set => SetField(ref nomExercici, value);
    }

    public SNEnum CodiActivat
    {
        get => codiActivat;
        set => SetField(ref codiActivat, value);
    }

    public SNEnum CodiTancat
    {
        get => codiTancat;
        set => SetField(ref codiTancat, value);
    }

    public DateTime DataInici
    {
        get => dataInici;
        set => SetField(ref dataInici, value);
    }

    public DateTime DataFi
    {
        get => dataFi;
        set => SetField(ref dataFi, value);
    }

    public DateTime DataLimit
    {
        get => dataLimit;
        set => SetField(ref dataLimit, value);
    }

    public SNTypeWrapper Activat
    {
        get => _activat;
        set
        {
            SetField(ref _activat, value);
            // Runs after SetField so both values change together. A null wrapper resets the code
            // to S. Setting CodiActivat directly does not touch _activat.
            CodiActivat = value?.Type ?? SNEnum.S;
        }
    }

    public SNTypeWrapper Tancat
    {
        get => _tancat;
        set
        {
            SetField(ref _tancat, value);
            // A null wrapper resets the code to N, matching the field default of codiTancat.
            CodiTancat = value?.Type ?? SNEnum.N;
        }
    }
}
