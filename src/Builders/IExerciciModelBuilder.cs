/*
 * These are the steps a director can call; GetModel stays on the concrete builder.
 */
namespace MyApp.Exercicis.StdFormPlugin.Builders
{
    public interface IExerciciModelBuilder {
        void AssignaDadesTreball(int codiEmpresa);
        void AssignaSNEnus();
    }
}
