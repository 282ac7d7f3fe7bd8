namespace RehostedDesigner.Services.Contracts
{
    using System.Activities.Presentation.Toolbox;
    using System.Collections.Generic;

    /// <summary>
    /// Supplies the toolbox categories of a workflow type.
    /// </summary>
    public interface IToolboxCreatorService
    {
        IEnumerable<ToolboxCategory> GetToolboxCategories();
    }
}
