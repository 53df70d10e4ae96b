using MyApp.Common.Enums;
using MyApp.Exercicis.StdSharedPlugin.State;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;

namespace MyApp.Exercicis.StdFormPlugin.Pages
{
    /// <summary>
    /// page is responable for put the form on place.
    /// In fact pages main purpose is to render components and form while it manages its lifecycle based on 
    /// data that comes from its endpoints.
    /// </summary>
    public class ExerciciFormViewBase : ComponentBase
    {
        [Inject]
        public NavigationManager NavigationManager { get; set; }

        [Inject]
        public IExerciciGridPageState PageStatus { get; set; }

        /// <summary>
        /// Route Parameter Id when Guid.Empty is add
        /// </summary>
        [Parameter]
        public Guid Id { get; set; }

       
        public FormAction FormAction { get; set; }


        protected override async Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            // Guid.Empty means a new record. Any other Id means an edit, unless the query string
            // carries clone=true.
            if (Guid.Empty == Id)
                FormAction = FormAction.ActionInsert;
            else
            {
                var uri = NavigationManager.ToAbsoluteUri(NavigationManager.Uri);

                // Is used to route as clone 
                if (QueryHelpers.ParseQuery(uri.Query).TryGetValue("clone", out var clone))
                    FormAction = Convert.ToBoolean((string)clone) ?
                    FormAction.ActionClone :
                    FormAction.ActionUpdate;
                else
                    FormAction = FormAction.ActionUpdate;
            }
        }

        /// <summary>
        /// Skeleton for Patalla Carrega
        /// </summary>
        public bool Skeleton = false;

    }
}
