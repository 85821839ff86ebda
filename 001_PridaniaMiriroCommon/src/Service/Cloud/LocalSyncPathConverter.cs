/*
 * Converts between cloud-sync URLs and local folders using MountPoint pairs of local path and URL
 * namespace, and between http(s) URLs and UNC paths. The Try methods load the machine's mount
 * points from MountPointService and delegate to FindLocalPath or FindUrl. Those pick the first
 * mount point whose prefix matches, in enumeration order, not the longest match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pridania.Miriro.Common.Extensions;
using File = System.IO.File;

namespace Pridania.Miriro.Common.Service.Cloud
{
    public class LocalSyncPathConverter
    {
        public virtual string TryFindLocalSyncPath(string url)
        {
            var mountPoints = PridaniaFactory.GetCreateInstance<MountPointService>().GetAllMountPoints();
            // The URL is unescaped before matching, so only namespaces stored in unescaped form
            // can match it.
            return FindLocalPath(mountPoints, Uri.UnescapeDataString(url));
        }

        public string FindLocalPath(
            IEnumerable<MountPoint> mountPoints,
            string url
        )
        {
            // Returns null when no namespace is a prefix of the URL; the StartsWith check is
            // case-sensitive.
            return mountPoints
                .Where(m => url.StartsWith(m.UrlNamespace))
                .Select(m => UrlToLocalPath(m.UrlNamespace, m.LocalPath, url))
                .FirstOrDefault();
        }

        public virtual string FindUrl(IEnumerable<MountPoint> mountPoints, string path)
        {
            return mountPoints
                .Where(m => path.StartsWith(m.LocalPath))
                .Select(m => LocalPathToUrl(m.UrlNamespace, m.LocalPath, path))
                .FirstOrDefault();
        }

        public virtual string TryFindMappedUrl(string path)
        {
            var mountPoints = PridaniaFactory.GetCreateInstance<MountPointService>().GetAllMountPoints();
            return FindUrl(mountPoints, path);
        }

        public string UrlToLocalPath(string urlNamespace, string mountPoint, string url)
        {
            var relativeUrl = url.Substring(urlNamespace.Length);
            return Path.Combine(mountPoint, relativeUrl.Trim('\\', '/'));
        }

        public string UrlToUncPath(string url)
        {
            var uri = new Uri(url);

            // An https URL gets an "@SSL" suffix on the host, the marker UncPathToUrl looks for.
            var uncStart = string.Format(@"\\{0}{1}", uri.Host,
                url.StartsWithIgnoreCase(Uri.UriSchemeHttps) ? "@SSL" : string.Empty);

            // Uri.Segments leaves out the query, and each segment is unescaped, so "%3F" inside a
            // segment becomes "?" in the path.
            var uncParts = uri.Segments.Select(a => Uri.UnescapeDataString(a.Trim('/', '\\'))).Where(a => !string.IsNullOrEmpty(a)).ToArray();
            return Path.Combine(uncStart, Path.Combine(uncParts));
        }

        public string UncPathToUrl(string unc)
        {
            bool isHttps = unc.Contains("@SSL");

            var uri = new Uri(unc.Replace("@SSL", string.Empty));

            return (isHttps ? Uri.UriSchemeHttps : Uri.UriSchemeHttp) + uri.AbsoluteUri.Substring(uri.Scheme.Length);
        }

        public string LocalPathToUrl(string urlNamespace, string mountPoint, string path)
        {
            // Requires path to start with mountPoint; the remainder, trimmed of separators, is
            // resolved against the namespace as a relative URI.
            var relativeLocalPath = path.Substring(mountPoint.Length);
            return new Uri(new Uri(urlNamespace), relativeLocalPath.Trim(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).AbsoluteUri;
        }
    }
}
