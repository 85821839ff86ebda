/*
 * Immutable pair of a local folder and the URL namespace synced to it, compared by value through
 * both strings, which lets MountPointService drop duplicates with Distinct.
 */
using System.Collections.Generic;
using Pridania.Miriro.Common.Model;

namespace Pridania.Miriro.Common.Service.Cloud
{
    public class MountPoint : ValueObject
    {
        private readonly string _localPath;
        private readonly string _urlNamespace;

        public MountPoint(string localPath, string urlNamespace)
        {
            _localPath = localPath;
            _urlNamespace = urlNamespace;
        }

        public string LocalPath { get { return _localPath; }}

        public string UrlNamespace { get { return _urlNamespace; }}

        /// <summary>
        /// These two values make up equality, so points that differ in either string count as
        /// different.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return LocalPath;
            yield return UrlNamespace;
        }
    }
}
