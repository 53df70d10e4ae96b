/*
 * Holds one period of an exercici, identified by empresa, exercici and periode codes, as a
 * bindable model whose setters all go through the base SetField. Unlike the exercici model, Tancat
 * here is a plain bool, and the dates start at DateTime's default value rather than the current
 * time.
 */
using MyApp.Application.Infrastructure.Models;

namespace MyApp.Exercicis.StdFormPlugin.Data.Models;

public class ExerciciPeriodeModel : BaseModel
{
    private Guid _id;
    private int _codiEmpresa;
    private int _codiExercici;
    private int _codiPeriode;
    private DateTime _dataInici;
    private DateTime _dataFi;
    private bool _tancat;

    public new Guid Id
    {
        get => _id;
        set => SetField(ref _id, value);
    }

    public int CodiEmpresa
    {
        get => _codiEmpresa;
        set => SetField(ref _codiEmpresa, value);
    }

    public int CodiExercici
    {
        get => _codiExercici;
        set => SetField(ref _codiExercici, value);
    }

    public int CodiPeriode
    {
        get => _codiPeriode;
        set => SetField(ref _codiPeriode, value);
    }

    public DateTime DataInici
    {
        get => _dataInici;
        set => SetField(ref _dataInici, value);
    }

    public DateTime DataFi
    {
        get => _dataFi;
        set => SetField(ref _dataFi, value);
    }

    public bool Tancat
    {
        get => _tancat;
        set => SetField(ref _tancat, value);
    }
}
