namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Reports issues and feedback to the support
    /// </summary>
    public interface IReportIssueService
    {
        /// <summary>
        /// Opens a mail to the support with the zipped log files attached
        /// </summary>
        void SendEmailWithLogFiles();

        /// <summary>
        /// Opens a feedback mail to the support
        /// </summary>
        void SendFeedback();
    }
}
