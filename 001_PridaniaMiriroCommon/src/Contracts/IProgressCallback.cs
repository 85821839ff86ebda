namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Takes the progress messages of a long running work, also from the other add-in through COM
    /// </summary>
    public interface IProgressCallback
    {
        void Progress(string message);
    }
}
