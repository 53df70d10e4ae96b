using MyApp.Exercicis.StdFormPlugin.Data.Models;

namespace MyApp.Exercicis.StdFormPlugin.Builders
{
    public class ExerciciModelBuilder : IExerciciModelBuilder {

        private ExerciciModel _model = new();

        public ExerciciModelBuilder() {
            Reset();
        }

        public void Reset() {
            _model = new();
        }

        public void AssignaDadesTreball(int codiEmpresa) {
            _model.CodiEmpresa = codiEmpresa;
        }

        public void AssignaSNEnus() {
        }

        public ExerciciModel GetModel() {
            ExerciciModel emp = _model;
            
            emp.SetIsNew();
            emp.SetIsClean();
            Reset();
            
            return emp;
        }
    }
}
