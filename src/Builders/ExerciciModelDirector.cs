/*
 * Drives any IExerciciModelBuilder through a minimal build: company code first, then S/N wrappers.
 * Builder must be set beforehand.
 */
namespace MyApp.Exercicis.StdFormPlugin.Builders
{
    public class ExerciciModelDirector
    {
        private IExerciciModelBuilder builder;
        public IExerciciModelBuilder Builder {
            set { builder = value; }
        }

        public void BuildMinimal(int codiEmpresa) {
            this.builder.AssignaDadesTreball(codiEmpresa);
            this.builder.AssignaSNEnus();
        }
    }
}
