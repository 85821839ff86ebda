/*
 * Converts a path given as a URL, a UNC path or a local path into another of these forms according
 * to the Transform flags, and can require that the result exists. UnifyFilePath passes the path to
 * GetInternalPath, which picks one of three converters by the kind of path. Each converter gets a
 * LocalSyncPathConverter from PridaniaFactory to do the mapping. Any result that is not a URL is
 * then normalized as an absolute file path, and UnifyFile wraps that path in a FileInfo.
 */
using Pridania.Miriro.Common.Extensions;
using System;
using System.IO;

namespace Pridania.Miriro.Common.Service.Cloud
{
    public class NetworkPathConverter
    {
        /// <summary>
        /// Bit flags that can be combined; for example, TryLocal | TryUrl is 5. TryLocal is read
        /// for URL and UNC input, TryUrl only for UNC input, and TryUnc only for local input.
        /// </summary>
        [Flags]
        public enum Transform
        {
            None = 0,
            TryLocal = 1,
            TryUnc = 2,
            TryUrl = 4,
        }

        public FileInfo UnifyFile(string path, Transform transform, bool mustExist)
        {
            return new FileInfo(UnifyFilePath(path, transform, mustExist));
        }

        public string UnifyFilePath(string path, Transform transform, bool mustExist = false)
        {
            var p = GetInternalPath(path, File.Exists, transform, mustExist);
            // URLs are returned as converted; only file-system paths are normalized.
            return p.IsUrl() ? p : p.NormalizeAbsoluteFilePath();
        }

        private string GetInternalPath(string path, Func<string, bool> internalFileExistsFunc, Transform transform, bool mustExist)
        {
            var internalPath = path;
            // The URL test runs before the UNC test, so a path is treated as UNC only when it is
            // not recognized as a URL.
            if (path.IsUrl())
            {
                internalPath = GetLocalUrlToUnc(path, transform);
            }
            else if (path.IsUnc())
            {
                internalPath = GetLocalUncPath(path, transform);
            }
            else
            {
                internalPath = GetLocalPath(path, transform);
            }

            // The check runs on the converted path, not the input, and uses File.Exists, which
            // returns false for directories.
            if (mustExist && !internalFileExistsFunc(internalPath))
            {
                throw new InvalidOperationException($"File or folder '{internalPath}' not found.");
            }

            return internalPath;
        }

        private string GetLocalUrlToUnc(string path, Transform transform)
        {
            var localSyncPathConverter = PridaniaFactory.GetCreateInstance<LocalSyncPathConverter>();
            // The UNC form is always computed and is the result unless TryLocal is set and finds a
            // non-empty local sync path for the URL.
            var uncPath = localSyncPathConverter.UrlToUncPath(path);
            if (transform.HasFlag(Transform.TryLocal))
            {
                var localPath = localSyncPathConverter.TryFindLocalSyncPath(path);
                if (!string.IsNullOrEmpty(localPath))
                {
                    uncPath = localPath;
                }
            }

            return uncPath;
        }

        private string GetLocalUncPath(string path, Transform transform)
        {
            var localSyncPathConverter = PridaniaFactory.GetCreateInstance<LocalSyncPathConverter>();
            var p = path;
            // The URL form is computed even without TryUrl because the local sync lookup needs a
            // URL. With both TryUrl and TryLocal set, a local path that is found overrides the
            // URL.
            var urlPath = localSyncPathConverter.UncPathToUrl(path);
            if (transform.HasFlag(Transform.TryUrl))
            {
                p = urlPath;
            }

            if (transform.HasFlag(Transform.TryLocal))
            {
                var localPath = localSyncPathConverter.TryFindLocalSyncPath(urlPath);
                if (!string.IsNullOrEmpty(localPath))
                {
                    p = localPath;
                }
            }

            return p;
        }

        private string GetLocalPath(string path, Transform transform)
        {
            var localSyncPathConverter = PridaniaFactory.GetCreateInstance<LocalSyncPathConverter>();
            var p = path;

            var networkDriveApi = new NetworkDriveApi();
            // A path on a mapped network drive becomes UNC whatever the flags are. Only other
            // local paths consult TryUnc, which goes from the path to its mapped URL and then to
            // UNC.
            if (networkDriveApi.IsOnMappedNetworkDrive(path))
            {
                p = networkDriveApi.NetworkDrivePathToUnc(path);
            }
            else if (transform.HasFlag(Transform.TryUnc))
            {
                var urlPath = localSyncPathConverter.TryFindMappedUrl(path);
                // A mapped value that is empty or is not a URL leaves the path unchanged.
                if (!string.IsNullOrEmpty(urlPath) && urlPath.IsUrl())
                {
                    p = localSyncPathConverter.UrlToUncPath(urlPath);
                }
            }
            return p;
        }
    }
}
