namespace MyApp.Exercicis.StdSharedPlugin.State;

/// <summary>Estat de la pàgina de la graella d'exercicis que comparteixen els plug-ins d'exercicis.</summary>
public interface IExerciciGridPageState
{
}

public class ExerciciGridPageState : IExerciciGridPageState
{
}
