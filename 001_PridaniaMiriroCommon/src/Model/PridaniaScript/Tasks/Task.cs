namespace Pridania.Miriro.Common.Model.PridaniaScript.Tasks
{
    /// <summary>
    /// One step of a <see cref="PridaniaScript"/>.
    /// </summary>
    public abstract class Task
    {
        /// <summary>
        /// Runs the step.
        /// </summary>
        public abstract void Execute();
    }
}
