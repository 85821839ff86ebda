using System;

namespace Pridania.LicenceRepository.Common.Data
{
    /// <summary>
    /// A licence key as entered by the user
    /// </summary>
    public abstract class LicenseKey
    {
        protected LicenseKey(string key)
        {
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            Text = key.Trim();
        }

        /// <summary>
        /// The key without surrounding white space
        /// </summary>
        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
