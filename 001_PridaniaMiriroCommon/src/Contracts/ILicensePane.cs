namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Marks the control of the host add-in's licence pane, which the <see cref="ITaskPaneService"/> shows by this type
    /// </summary>
    public interface ILicensePane
    {
    }
}
