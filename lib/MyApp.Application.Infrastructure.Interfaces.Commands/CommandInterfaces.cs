namespace MyApp.Application.Infrastructure.Interfaces.Commands;

/// <summary>Petició d'una operació del plug-in.</summary>
public interface IFeatureReq
{
}

/// <summary>Resposta d'una alta.</summary>
public interface IAltaRes
{
}

/// <summary>Resposta d'una modificació.</summary>
public interface IModificarRes
{
}

/// <summary>Resposta d'una eliminació.</summary>
public interface IEliminarRes
{
}
