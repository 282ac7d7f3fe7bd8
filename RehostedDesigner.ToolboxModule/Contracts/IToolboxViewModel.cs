namespace RehostedDesigner.ToolboxModule.Contracts
{
    using RehostedDesigner.Services.Contracts;

    /// <summary>
    /// The toolbox's view model, which shows the tools of a toolbox service.
    /// </summary>
    public interface IToolboxViewModel
    {
        void ReloadToolboxIcons(IToolboxCreatorService toolboxService);
    }
}
