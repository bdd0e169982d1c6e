/*
 * Stand-in for the software-updater wrapper (SWUpdaterUtilityCLIWrapper), whose native library and
 * the maker's update server cannot be had. It keeps the wrapper's members and events. Instead of the
 * update server it looks in the location named by UpdateLocation in SWUpdaterSettings.xml, which
 * ships beside the program (a folder; a relative path is taken from the program folder). A file
 * there named "<product code>_<version>.<extension>" whose version is above the current one is an
 * update; the highest wins. FindProductUrl reports the result through DownloadUrlFound, and
 * StartDownload copies the file into the temporary folder, reporting progress and completion.
 * Events are raised on a worker thread, as the native downloader did.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace SWUpdaterUtilityCLIWrapper
{
    public class DownloadUrlFoundEventArgs : EventArgs
    {
        public DownloadUrlFoundEventArgs(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }

        public bool IsSuccess { get; private set; }
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(long bytesReceived, long totalBytesToReceive)
        {
            BytesReceived = bytesReceived;
            TotalBytesToReceive = totalBytesToReceive;
        }

        public long BytesReceived { get; private set; }

        public long TotalBytesToReceive { get; private set; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(bool isSuccess, string filePath)
        {
            IsSuccess = isSuccess;
            FilePath = filePath;
        }

        public bool IsSuccess { get; private set; }

        public string FilePath { get; private set; }
    }

    public class ManagedURLDownloader
    {
        private const string SettingsFileName = "SWUpdaterSettings.xml";
        private const int ChunkSize = 64 * 1024;

        private readonly object sync = new object();
        private string updateLocation;
        private string foundFile;
        private bool downloading;
        private bool cancelled;

        public event EventHandler<DownloadUrlFoundEventArgs> DownloadUrlFound;
        public event EventHandler<DownloadProgressEventArgs> DownloadFileProgressChanged;
        public event EventHandler<DownloadCompletedEventArgs> DownloadFileCompleted;

        /// <summary>
        /// Reads the update location from the settings file beside the program; without a readable
        /// setting there is no location and no update is ever found.
        /// </summary>
        public void Initialize()
        {
            updateLocation = null;
            try
            {
                string settings = Path.Combine(AppContext.BaseDirectory, SettingsFileName);
                string location = (string)XDocument.Load(settings).Root.Element("UpdateLocation");
                if (!string.IsNullOrWhiteSpace(location))
                    updateLocation = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, location.Trim()));
            }
            catch (Exception)
            {
                updateLocation = null;
            }
        }

        public void FindProductUrl(string productCode, string currentVersion)
        {
            Task.Run(() =>
            {
                string file = FindNewerFile(productCode, currentVersion);
                lock (sync)
                {
                    foundFile = file;
                }
                DownloadUrlFound?.Invoke(this, new DownloadUrlFoundEventArgs(file != null));
            });
        }

        public void StartDownload()
        {
            string source;
            lock (sync)
            {
                source = foundFile;
                if (downloading)
                    return;
                downloading = true;
                cancelled = false;
            }
            Task.Run(() => Download(source));
        }

        /// <summary>
        /// Stops a running download and reports it at once as not completed; a finished or never
        /// started download is left as it is.
        /// </summary>
        public void CancelDownload()
        {
            lock (sync)
            {
                if (!downloading || cancelled)
                    return;
                cancelled = true;
            }
            DownloadFileCompleted?.Invoke(this, new DownloadCompletedEventArgs(false, null));
        }

        private string FindNewerFile(string productCode, string currentVersion)
        {
            Version current;
            if (updateLocation == null || !Directory.Exists(updateLocation) || !Version.TryParse(currentVersion, out current))
                return null;

            string prefix = productCode + "_";
            return Directory.GetFiles(updateLocation, prefix + "*")
                .Select(f => new { File = f, Name = Path.GetFileNameWithoutExtension(f) })
                .Select(x => new { x.File, Version = Version.TryParse(x.Name.Substring(Math.Min(prefix.Length, x.Name.Length)), out Version v) ? v : null })
                .Where(x => x.Version != null && x.Version > current)
                .OrderByDescending(x => x.Version)
                .Select(x => x.File)
                .FirstOrDefault();
        }

        private void Download(string source)
        {
            bool success = false;
            string target = null;
            try
            {
                if (source != null)
                {
                    target = Path.Combine(Path.GetTempPath(), Path.GetFileName(source));
                    using (FileStream input = File.OpenRead(source))
                    using (FileStream output = File.Create(target))
                    {
                        long total = input.Length;
                        long received = 0;
                        byte[] buffer = new byte[ChunkSize];
                        int read;
                        while (!IsCancelled() && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, read);
                            received += read;
                            DownloadFileProgressChanged?.Invoke(this, new DownloadProgressEventArgs(received, total));
                        }
                        success = received == total;
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                success = false;
            }
            if (!success && target != null)
                File.Delete(target);

            lock (sync)
            {
                downloading = false;
                if (cancelled)
                    return;
            }
            DownloadFileCompleted?.Invoke(this, new DownloadCompletedEventArgs(success, success ? target : null));
        }

        private bool IsCancelled()
        {
            lock (sync)
            {
                return cancelled;
            }
        }
    }
}
