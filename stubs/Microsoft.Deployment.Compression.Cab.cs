// WiX DTF の Microsoft.Deployment.Compression / Microsoft.Deployment.Compression.Cab（cabinet.dll を使う CAB 処理）の
// 代用品（スタンドイン）。common_compress の UnCab が呼ぶメンバーだけを持ち、実際の処理は gcab コマンドに任せる。
//   一覧: gcab -l <cab>   展開: gcab -x -C <一時フォルダ> <cab>   作成(MSZIP): gcab -c -z <cab> <ファイル...>
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;

namespace Microsoft.Deployment.Compression
{
    /// <summary>アーカイブ内ファイルの情報</summary>
    public class ArchiveFileInfo
    {
        public ArchiveFileInfo(string fullName, long length, DateTime lastWriteTime)
        {
            this.FullName = fullName;
            this.Length = length;
            this.LastWriteTime = lastWriteTime;
        }

        public string FullName { get; private set; }
        public long Length { get; private set; }
        public DateTime LastWriteTime { get; private set; }
    }

    /// <summary>圧縮時の入出力指定（アーカイブファイルと、格納ファイルの基準フォルダ）</summary>
    public class ArchiveFileStreamContext
    {
        public ArchiveFileStreamContext(string archiveFile, string directory, IDictionary<string, string> files)
        {
            this.ArchiveFile = archiveFile;
            this.Directory = directory;
            this.Files = files;
        }

        public string ArchiveFile { get; private set; }
        public string Directory { get; private set; }
        public IDictionary<string, string> Files { get; private set; }
    }
}

namespace Microsoft.Deployment.Compression.Cab
{
    /// <summary>CAB の一覧・展開・作成（gcab コマンド使用）</summary>
    public class CabEngine : IDisposable
    {
        private string extract_dir = null;      //展開済み一時フォルダ
        private string extract_arc = null;      //展開済みアーカイブのパス
        private IList<ArchiveFileInfo> extract_list = null;    //展開済みアーカイブのファイル一覧

        /// <summary>ファイル一覧（アーカイブのストリームは閉じない）</summary>
        public IList<ArchiveFileInfo> GetFileInfo(Stream stream)
        {
            List<ArchiveFileInfo> list = new List<ArchiveFileInfo>();
            string output = gcab(null, "-l", "--", arc_path(stream));
            foreach (string line in output.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // 「名前 サイズ 日付 時刻 属性」（名前には空白を含み得るので後ろから切る）
                string[] f = line.TrimEnd('\r').Split(' ');
                if (f.Length < 5)
                {
                    continue;
                }
                int n = f.Length;
                // 格納名の区切り「\」は実行環境の区切り文字で返す（Windows では DTF と同じ「\」）
                string name = string.Join(" ", f, 0, n - 4).Replace('\\', Path.DirectorySeparatorChar);
                long size = long.Parse(f[n - 4], CultureInfo.InvariantCulture);
                DateTime time;
                // If TryParseExact fails, LastWriteTime stays DateTime.MinValue; DTF takes each
                // file's time from the cab itself.
                DateTime.TryParseExact(f[n - 3] + " " + f[n - 2], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
                list.Add(new ArchiveFileInfo(name, size, time));
            }
            return list;
        }

        /// <summary>1ファイル展開（一致しなければ null。アーカイブのストリームは閉じない）</summary>
        public Stream Unpack(Stream stream, string path)
        {
            string arc = arc_path(stream);
            // Unlike DTF, which unpacks just the requested file, the whole cab goes into a new
            // temp folder on the first call for an archive path and is reused while that path is
            // asked for; another path or Dispose deletes it.
            if ((this.extract_dir == null) || (this.extract_arc != arc))
            {
                delete_extract_dir();
                string dir = Path.Combine(Path.GetTempPath(), "cab_" + Guid.NewGuid().ToString("N"));
                System.IO.Directory.CreateDirectory(dir);
                this.extract_dir = dir;
                this.extract_arc = arc;
                gcab(null, "-x", "-C", dir, "--", arc);
                this.extract_list = GetFileInfo(stream);
            }

            // 区切り文字を揃えて大文字小文字を区別せずに照合
            string key = normalize(path);
            foreach (ArchiveFileInfo info in this.extract_list)
            {
                string name = normalize(info.FullName);
                if (string.Equals(name, key, StringComparison.OrdinalIgnoreCase))
                {
                    string file = Path.Combine(this.extract_dir, name.Replace('\\', Path.DirectorySeparatorChar));
                    if (File.Exists(file))
                    {
                        return new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                    }
                }
            }
            return null;
        }

        /// <summary>CAB 作成（MSZIP 圧縮）。files は context.Directory からの相対パス</summary>
        public void Pack(ArchiveFileStreamContext context, IEnumerable<string> files)
        {
            string arc = Path.GetFullPath(context.ArchiveFile);
            // context.Files is never read: names in files go to gcab as paths relative to
            // context.Directory and are stored as given, whereas DTF maps each stored name to its
            // source through that dictionary.
            List<string> args = new List<string>() { "-c", "-z", "--", arc };
            args.AddRange(files);
            if (File.Exists(arc))
            {
                File.Delete(arc);
            }
            gcab(context.Directory, args.ToArray());
        }

        public void Dispose()
        {
            delete_extract_dir();
        }

        private void delete_extract_dir()
        {
            if (this.extract_dir != null)
            {
                try
                {
                    System.IO.Directory.Delete(this.extract_dir, true);
                }
                catch
                {
                }
                this.extract_dir = null;
                this.extract_arc = null;
                this.extract_list = null;
            }
        }

        private static string normalize(string name)
        {
            return name.Replace('/', '\\').TrimStart('\\');
        }

        private static string arc_path(Stream stream)
        {
            // Only a FileStream is accepted, because gcab needs a path; DTF reads a cab from any
            // readable, seekable stream.
            FileStream fs = stream as FileStream;
            if (fs == null)
            {
                throw new NotSupportedException("CAB はファイルのストリームのみ対応しています。");
            }
            return Path.GetFullPath(fs.Name);
        }

        /// <summary>gcab 実行（失敗時は例外）</summary>
        private static string gcab(string work_dir, params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("gcab");
            StringBuilder sb = new StringBuilder();
            foreach (string a in args)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                sb.Append('"').Append(a.Replace("\"", "\\\"")).Append('"');
            }
            psi.Arguments = sb.ToString();
            psi.UseShellExecute = false;
            psi.CreateNoWindow = true;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            psi.StandardOutputEncoding = Encoding.UTF8;
            psi.StandardErrorEncoding = Encoding.UTF8;
            if (work_dir != null)
            {
                psi.WorkingDirectory = work_dir;
            }
            using (Process p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    throw new IOException("gcab: " + err.Result.Trim());
                }
                return output;
            }
        }
    }
}
