namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Enumerates table names of an access database
    /// </summary>
    public class AccTableNames
    {
        /// <summary>
        /// Only stores the path. The file is neither opened nor checked for existence here.
        /// </summary>
        public AccTableNames(string fileName)
        {
            SetFilename(fileName);
        }

        /// <summary>
        /// Access database
        /// </summary>
        public string Filename { get; private set; }

        /// <summary>
        /// Sets <see cref="Filename"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetFilename(string value)
        {
            this.Filename = value;
        }

        public string[] Enumerate()
        {
            return new string[0];
        }
    }
}
