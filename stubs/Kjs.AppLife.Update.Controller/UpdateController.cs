// Stand-in for Kjs AppLife Update (commercial update client): the controller that update.win wraps.
// It reads the update location (a local folder, given as a path or a file: URI) and reports whether it
// holds a version newer than Version. A version there is a file or folder named by its version number,
// e.g. "1.2.0.0.zip" or "1.2.0.0". It installs nothing and checks no package signature (PublicKeyToken
// is kept only): UpdateInteractive tells the user where the newer version is, DownloadUpdate copies it
// to the local application-data folder.
using System;
using System.IO;
using System.Windows.Forms;

namespace Kjs.AppLife.Update.Controller
{
    public class UpdateController : IDisposable
    {
        private Version m_Version = new Version();

        public Guid ApplicationId { get; set; }
        public Version Version { get { return m_Version; } set { m_Version = value; } }
        public string PublicKeyToken { get; set; }
        public string UpdateLocation { get; set; }

        public bool CheckForUpdate()
        {
            Version v;
            return FindNewest(out v) != null;
        }

        public void DownloadUpdate()
        {
            Version v;
            string entry = FindNewest(out v);
            if (entry == null)
                return;
            string target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                         "updates", ApplicationId.ToString(), Path.GetFileName(entry));
            Copy(entry, target);
        }

        public void UpdateInteractive()
        {
            Version v;
            string entry = FindNewest(out v);
            string text = entry == null
                ? string.Format("No version newer than {0} was found in {1}.", m_Version, LocalFolder())
                : string.Format("Version {0} is available in {1}.\nClose the program and install it from there.", v, entry);
            MessageBox.Show(text, "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void Dispose() { }

        private string LocalFolder()
        {
            Uri uri;
            if (Uri.TryCreate(UpdateLocation, UriKind.Absolute, out uri) && uri.IsFile)
                return uri.LocalPath;
            if (!string.IsNullOrEmpty(UpdateLocation) && Path.IsPathRooted(UpdateLocation))
                return UpdateLocation;
            throw new NotSupportedException("The update location is not a local folder: " + UpdateLocation);
        }

        private string FindNewest(out Version newest)
        {
            string folder = LocalFolder();
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException("The update folder does not exist: " + folder);
            string found = null;
            newest = m_Version;
            foreach (string entry in Directory.GetFileSystemEntries(folder))
            {
                Version v;
                string name = Path.GetFileName(entry);
                if ((Version.TryParse(name, out v) || Version.TryParse(Path.GetFileNameWithoutExtension(name), out v))
                    && (newest == null || v > newest))
                {
                    found = entry;
                    newest = v;
                }
            }
            return found;
        }

        private static void Copy(string source, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            if (File.Exists(source))
            {
                File.Copy(source, target, true);
                return;
            }
            foreach (string entry in Directory.GetFileSystemEntries(source))
                Copy(entry, Path.Combine(target, Path.GetFileName(entry)));
        }
    }
}
