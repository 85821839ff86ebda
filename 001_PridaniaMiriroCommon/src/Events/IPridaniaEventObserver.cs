namespace Pridania.Miriro.Common.Events
{
    /// <summary>
    /// Observer of the application messages of one channel
    /// </summary>
    internal interface IPridaniaEventObserver
    {
        /// <summary>
        /// Name of the observed channel
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Receives the content of a message sent to the channel
        /// </summary>
        void Receive(object sender, string content);
    }
}
