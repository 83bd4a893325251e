/*
 * Provides string-level path handling shared by disk paths and archive-internal paths: root
 * detection, splitting, joining, stripping a base, comparing, extracting parent and name, finding
 * a common ancestor and maintaining path lists. Most public methods build on root_length, which
 * measures a drive, UNC or single-separator root. They also rely on trim_end_sep, split_path and
 * collapse_sep, which treat both separator characters alike and leave the root intact. Comparisons
 * mostly ignore case, though get_common_dir lets the caller choose. Only a few methods query the
 * disk; the rest work on strings alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SelbeZa
{
	/// <summary>
	/// パス文字列の共通処理（ディスク上のパスと圧縮ファイル内のパスの両方に使う）
	/// </summary>
	static class common_path
	{
		//区切り文字
		static readonly char sep = Path.DirectorySeparatorChar;
		/// <summary>
		/// These are the characters used with Split, IndexOfAny and Trim; on Windows they are '\'
		/// and '/', and on systems where both are '/' the array simply repeats it.
		/// </summary>
		static readonly char[] sep_chars = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };

		//区切り文字かどうか
		static bool is_sep(char c)
		{
			return c == Path.DirectorySeparatorChar || c == Path.AltDirectorySeparatorChar;
		}

		//ルート部分（"C:\"、"C:"、"\\server\share\"、"\"）の長さ
		static int root_length(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return 0;
			}
			// A letter followed by ':' is a drive root: "C:\x" gives 3, and the drive-relative
			// "C:x" gives 2.
			if (path.Length >= 2 && path[1] == ':' && char.IsLetter(path[0]))
			{
				return (path.Length >= 3 && is_sep(path[2])) ? 3 : 2;
			}
			if (path.Length >= 2 && is_sep(path[0]) && is_sep(path[1]))
			{
				//UNCパス
				int idx = path.IndexOfAny(sep_chars, 2);
				if (idx != -1)
				{
					idx = path.IndexOfAny(sep_chars, idx + 1);
				}
				// For "\\server\share\dir", the first search finds the separator after server
				// (index 8) and the second finds the one after share (index 14), giving a
				// 15-character root. If either separator is missing, the whole string counts as
				// root.
				return idx == -1 ? path.Length : idx + 1;
			}
			// A single leading separator is a root on the current drive and has length 1.
			if (is_sep(path[0]))
			{
				return 1;
			}
			return 0;
		}

		//末尾の区切り文字を取り除く（ルートはそのまま）
		static string trim_end_sep(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}
			int root_len = root_length(path);
			int len = path.Length;
			// Stopping at root_len keeps "C:\" and "\" whole, so "C:\" comes back unchanged while
			// "C:\a\\" becomes "C:\a".
			while (len > root_len && is_sep(path[len - 1]))
			{
				len--;
			}
			return path.Substring(0, len);
		}

		//ルート以降の要素に分割
		static List<string> split_path(string path, out string root)
		{
			int root_len = root_length(path);
			root = path.Substring(0, root_len);
			// RemoveEmptyEntries drops the empty pieces from doubled or trailing separators, so
			// "C:\a\\b\" gives root "C:\" and parts [a, b].
			return new List<string>(path.Substring(root_len).Split(sep_chars, StringSplitOptions.RemoveEmptyEntries));
		}

		//ルート以降の連続した区切り文字を1つにする（split_pathと同じく1つの区切りと数える）
		static string collapse_sep(string path)
		{
			// The root is copied as written, so a UNC prefix keeps its doubled separators. When
			// there is no root, path[0] is never a separator, so the short-circuit below never
			// reads path[i - 1] at i = 0.
			StringBuilder sb = new StringBuilder(path.Substring(0, root_length(path)));
			for (int i = sb.Length; i < path.Length; i++)
			{
				// A separator is kept only when the character before it in the input isn't one, so
				// "a\\\b" becomes "a\b".
				if (!is_sep(path[i]) || !is_sep(path[i - 1]))
				{
					sb.Append(path[i]);
				}
			}
			return sb.ToString();
		}

		//ルートの比較用文字列（区切り文字を統一）
		static string root_key(string root)
		{
			// Trailing separators are stripped so that "C:" and "C:\" both give the key "c:"; a
			// lone "\" root and no root both give the empty key.
			return root.Replace(Path.AltDirectorySeparatorChar, sep).TrimEnd(sep).ToLowerInvariant();
		}

		/// <summary>
		/// ベースディレクトリと相対パスを区切り文字1つで結合する（ベースが空なら相対パスそのまま）
		/// </summary>
		public static string common_dir_add(string base_dir, string rel)
		{
			if (string.IsNullOrEmpty(base_dir))
			{
				return rel;
			}
			if (string.IsNullOrEmpty(rel))
			{
				return base_dir;
			}
			// Separators on both sides of the joint are trimmed and exactly one is inserted:
			// "C:\a\" and "\b" give "C:\a\b", and a bare "C:\" base becomes "C:" + "\" + rel,
			// which restores the root.
			return base_dir.TrimEnd(sep_chars) + sep + rel.TrimStart(sep_chars);
		}

		/// <summary>
		/// フルパスからベースディレクトリを取り除いた相対パス（配下でなければ空）
		/// </summary>
		public static string common_dir_delete(string full, string base_dir)
		{
			if (string.IsNullOrEmpty(base_dir) || full == null)
			{
				return full;
			}
			// Both sides are collapsed first, so doubled separators cannot shift the prefix
			// comparison.
			full = collapse_sep(full);
			string b = collapse_sep(base_dir).TrimEnd(sep_chars);
			if (full.Length < b.Length || string.Compare(full, 0, b, 0, b.Length, StringComparison.OrdinalIgnoreCase) != 0)
			{
				return string.Empty;
			}
			// A full path equal to the base has no relative part, so it also returns empty.
			if (full.Length == b.Length)
			{
				return string.Empty;
			}
			// The next character must be a separator, so base "C:\ab" is not taken as a parent of
			// "C:\abc". With base "C:\" the trimmed b is "C:", and full "C:\x" passes because
			// full[2] is '\'.
			if (b.Length > 0 && !is_sep(full[b.Length]))
			{
				return string.Empty;
			}
			// For example, "C:\a\b\c.txt" with base "C:\a\" gives "b\c.txt".
			return full.Substring(b.Length).TrimStart(sep_chars);
		}

		/// <summary>
		/// パスの一致判定（大文字小文字・末尾の区切り文字を無視、nullも可）
		/// </summary>
		public static bool path_equals(string a, string b)
		{
			if (a == null || b == null)
			{
				return a == b;
			}
			// Trailing separators are removed except inside the root, and the alternate separator
			// is folded into the main one, so on Windows "C:/a/" equals "c:\A".
			a = trim_end_sep(a).Replace(Path.AltDirectorySeparatorChar, sep);
			b = trim_end_sep(b).Replace(Path.AltDirectorySeparatorChar, sep);
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// 親ディレクトリのパス（末尾の区切り文字なし。ルートの場合はnull、1階層の相対パスは空）
		/// </summary>
		public static string get_parent_path(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string t = trim_end_sep(path);
			int root_len = root_length(t);
			// A path that is only a root has no parent: "C:\" and "\" give null.
			if (t.Length <= root_len)
			{
				return null;
			}
			int idx = t.Length - 1;
			// The scan stops at the root, so the root's own separator is never taken as the split
			// point.
			while (idx >= root_len && !is_sep(t[idx]))
			{
				idx--;
			}
			// For "C:\a", the scan passes the root without finding a separator, so the parent is
			// "C:\". For the single relative element "a" the parent is "".
			if (idx < root_len)
			{
				//親はルート（ルートが無い場合は空）
				return t.Substring(0, root_len);
			}
			// trim_end_sep removes the run of separators before the last element, so "C:\a\\b"
			// gives "C:\a".
			return trim_end_sep(t.Substring(0, idx));
		}

		/// <summary>
		/// パスの最後の要素（ファイル名・フォルダ名）。ルートのみの場合はnull
		/// </summary>
		public static string get_file_name(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return null;
			}
			string t = trim_end_sep(path);
			int root_len = root_length(t);
			if (t.Length <= root_len)
			{
				return null;
			}
			// LastIndexOfAny can land inside the root ("C:\a" finds index 2, "C:a" finds -1), so
			// idx is moved to the root's last character and the name always starts right after the
			// root.
			int idx = t.LastIndexOfAny(sep_chars);
			if (idx < root_len)
			{
				idx = root_len - 1;
			}
			return t.Substring(idx + 1);
		}

		/// <summary>
		/// 拡張子を除いたファイル名
		/// </summary>
		public static string get_file_name_out_ext(string path)
		{
			string name = get_file_name(path);
			if (name == null)
			{
				return null;
			}
			int idx = name.LastIndexOf('.');
			// The test idx > 0 keeps a name that starts with a dot whole, so ".hidden" stays as it
			// is while "a.tar.gz" gives "a.tar".
			return idx > 0 ? name.Substring(0, idx) : name;
		}

		/// <summary>
		/// 親フォルダの名前
		/// </summary>
		public static string get_parent_name(string path)
		{
			// get_parent_path can return null or "", and get_file_name returns null for both, so a
			// root or a single relative element yields null.
			return get_file_name(get_parent_path(path));
		}

		/// <summary>
		/// パスリストの共通の親ディレクトリ（取得できない場合はnull）
		/// </summary>
		/// <param name="ignore_case_flg">大文字小文字を無視して比較するか</param>
		public static string get_common_dir(List<string> list, bool ignore_case_flg)
		{
			// An empty base makes common_dir_add return each item unchanged.
			return get_common_dir(list, string.Empty, ignore_case_flg);
		}

		/// <summary>
		/// 基準ディレクトリからの相対パスリストの共通の親ディレクトリ（取得できない場合はnull）
		/// </summary>
		public static string get_common_dir(List<string> list, string base_dir, bool ignore_case_flg)
		{
			if (list == null || list.Count == 0)
			{
				return null;
			}
			string common_root = null;
			List<string> common_parts = null;
			StringComparison comp = ignore_case_flg ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
			foreach (string item in list)
			{
				string full = common_dir_add(base_dir, item);
				if (string.IsNullOrEmpty(full))
				{
					return null;
				}
				string root;
				List<string> parts = split_path(full, out root);
				//親ディレクトリの要素にする
				if (parts.Count > 0)
				{
					// The last element is dropped, so files and folders alike contribute their
					// containing folder; a bare root contributes no elements.
					parts.RemoveAt(parts.Count - 1);
				}
				if (common_parts == null)
				{
					common_root = root;
					common_parts = parts;
					continue;
				}
				// Roots are compared through root_key, so "C:" and "c:\" count as the same drive,
				// while "C:\" against "D:\" ends the search with null.
				if (!string.Equals(root_key(common_root), root_key(root), StringComparison.OrdinalIgnoreCase))
				{
					//ドライブが異なる
					return null;
				}
				int n = 0;
				while (n < common_parts.Count && n < parts.Count && string.Equals(common_parts[n], parts[n], comp))
				{
					n++;
				}
				// common_parts is cut to the shared prefix, so [a, b, c] against [a, b, d] keeps
				// [a, b].
				common_parts.RemoveRange(n, common_parts.Count - n);
			}
			// "C:\x\a.txt" and "C:\x\y\b.txt" both reduce to [x], giving "C:\x". When nothing
			// beyond the root is shared, the first item's root alone is returned, and for relative
			// items that is "".
			return common_root + string.Join(sep.ToString(), common_parts.ToArray());
		}

		/// <summary>
		/// 共通の親ディレクトリ（取得できない場合はerr_msgに理由を追加して空を返す）
		/// </summary>
		public static string get_common_dir(List<string> list, string base_dir, ref string err_msg, bool ignore_case_flg)
		{
			string ret = get_common_dir(list, base_dir, ignore_case_flg);
			// Null and empty results both count as failure, so relative items that share no folder
			// also add the message.
			if (string.IsNullOrEmpty(ret))
			{
				err_msg += "対象ファイルの共通ディレクトリが取得できませんでした。\n";
				return string.Empty;
			}
			return ret;
		}

		//フォルダの場合に末尾の区切り文字とワイルドカードを付加し、ダブルクォーテーションで囲む
		static string ast_and_quot(string name, bool dir_flg, string ext_ast, bool quote_flg, bool ast_rem_flg)
		{
			// For a folder "C:\a\" and ext_ast "*", the result before quoting is "C:\a\*". With
			// ast_rem_flg set, only the trimmed folder path "C:\a" remains.
			if (dir_flg)
			{
				name = trim_end_sep(name);
				if (!ast_rem_flg)
				{
					name = name + sep + ext_ast;
				}
			}
			return quote_flg ? add_double_quot(name) : name;
		}

		//フォルダかどうか（ディスク上はフォルダの存在、圧縮ファイル内は末尾の区切り文字で判定）
		static bool dir_check(string full, bool local_flg)
		{
			if (local_flg)
			{
				return Directory.Exists(full);
			}
			// Archive entries cannot be checked on disk, so a trailing separator is what marks
			// them as folders.
			return !string.IsNullOrEmpty(full) && is_sep(full[full.Length - 1]);
		}

		/// <summary>
		/// 各パスの前にベースディレクトリを付加し、フォルダにはワイルドカードを付けてダブルクォーテーションで囲む
		/// </summary>
		public static List<string> common_dir_add_and_set(string base_dir, List<string> list, string ext_ast, bool local_flg, bool quote_flg, bool ast_rem_flg)
		{
			if (list == null)
			{
				return null;
			}
			List<string> ret = new List<string>();
			foreach (string item in list)
			{
				string full = common_dir_add(base_dir, item);
				// The folder test uses the joined path, which is what a local Directory.Exists
				// lookup needs.
				ret.Add(ast_and_quot(full, dir_check(full, local_flg), ext_ast, quote_flg, ast_rem_flg));
			}
			return ret;
		}

		/// <summary>
		/// 各パスからベースディレクトリを取り除き、フォルダにはワイルドカードを付けてダブルクォーテーションで囲む
		/// </summary>
		public static List<string> common_dir_delete_and_set(List<string> list, string base_dir, string ext_ast, bool local_flg, bool quote_flg, bool ast_rem_flg)
		{
			if (list == null)
			{
				return null;
			}
			List<string> ret = new List<string>();
			foreach (string item in list)
			{
				string rel = common_dir_delete(item, base_dir);
				// An item outside base_dir, or equal to it, makes the whole call return null
				// instead of a partial list.
				if (string.IsNullOrEmpty(rel))
				{
					return null;
				}
				// The folder test uses the original item, so a local lookup sees the full path and
				// an archive entry keeps its trailing separator.
				ret.Add(ast_and_quot(rel, dir_check(item, local_flg), ext_ast, quote_flg, ast_rem_flg));
			}
			return ret;
		}

		/// <summary>
		/// 相対パスのまま、フォルダにはワイルドカードを付けてダブルクォーテーションで囲む
		/// </summary>
		public static List<string> set_ast_and_double_quot(List<string> list, string base_dir, string ext_ast, bool local_flg, bool quote_flg, bool ast_rem_flg)
		{
			if (list == null)
			{
				return null;
			}
			List<string> ret = new List<string>();
			foreach (string item in list)
			{
				// Only the folder test sees the joined path; the output keeps each item as given.
				ret.Add(ast_and_quot(item, dir_check(common_dir_add(base_dir, item), local_flg), ext_ast, quote_flg, ast_rem_flg));
			}
			return ret;
		}

		/// <summary>
		/// フォルダを配下のファイルに展開し、common_dirからの相対パスのリストにする（失敗時null）
		/// </summary>
		/// <param name="dir_add_flg">フォルダ自体もリストに含めるか</param>
		/// <param name="dir_sep_flg">フォルダの末尾に区切り文字を付けるか</param>
		/// <param name="exist_check_flg">存在しない対象があれば失敗とするか（falseなら読み飛ばす）</param>
		public static List<string> common_dir_delete_dir_expand(List<string> list, string path_base, string common_dir, bool dir_add_flg, bool dir_sep_flg, bool exist_check_flg)
		{
			if (list == null)
			{
				return null;
			}
			List<string> ret = new List<string>();
			try
			{
				foreach (string item in list)
				{
					string full = common_dir_add(path_base, item);
					if (Directory.Exists(full))
					{
						if (dir_add_flg)
						{
							ret.Add(common_dir_delete(full, common_dir) + (dir_sep_flg ? sep.ToString() : string.Empty));
						}
						// AllDirectories returns every file and subfolder beneath full, and each
						// entry is made relative to common_dir.
						foreach (string sub in Directory.GetFileSystemEntries(full, "*", SearchOption.AllDirectories))
						{
							// Subfolders are listed only when dir_add_flg is set, while files are
							// always listed.
							if (Directory.Exists(sub))
							{
								if (dir_add_flg)
								{
									ret.Add(common_dir_delete(sub, common_dir) + (dir_sep_flg ? sep.ToString() : string.Empty));
								}
							}
							else
							{
								ret.Add(common_dir_delete(sub, common_dir));
							}
						}
					}
					else if (File.Exists(full))
					{
						ret.Add(common_dir_delete(full, common_dir));
					}
					else if (exist_check_flg)
					{
						// A missing item aborts with null when exist_check_flg is set; otherwise
						// it is skipped.
						return null;
					}
				}
			}
			catch (Exception)
			{
				// Any exception during checking or enumeration, such as denied access, turns the
				// whole result into null.
				return null;
			}
			return ret;
		}

		//"."と".."を解決したパス
		static string path_resolve(string path)
		{
			string root;
			List<string> parts = split_path(path, out root);
			List<string> ret = new List<string>();
			foreach (string part in parts)
			{
				if (part == ".")
				{
					continue;
				}
				// A ".." cancels the previous kept element unless that element is itself "..", so
				// "a\b\..\c" gives "a\c" and "..\..\x" keeps both leading "..".
				if (part == ".." && ret.Count > 0 && ret[ret.Count - 1] != "..")
				{
					ret.RemoveAt(ret.Count - 1);
					continue;
				}
				// Under a root, a ".." with nothing left to cancel is dropped, so "C:\..\a" gives
				// "C:\a".
				if (part == ".." && root.Length > 0)
				{
					continue;
				}
				ret.Add(part);
			}
			// path_clean then normalizes the root and separators, so "C:" + "" becomes "C:\".
			return path_clean(root + string.Join(sep.ToString(), ret.ToArray()));
		}

		/// <summary>
		/// カレントディレクトリを基準にフルパスを取得する
		/// </summary>
		/// <param name="resolve_flg">"."・".."を解決するか</param>
		public static string get_current_fullpath(string target, string cd_path, bool resolve_flg)
		{
			return get_base_or_current_fullpath(target, null, cd_path, resolve_flg);
		}

		/// <summary>
		/// 基準ディレクトリ（未指定ならカレントディレクトリ）を基準にフルパスを取得する
		/// </summary>
		public static string get_base_or_current_fullpath(string target, string base_path, string cd_path, bool resolve_flg)
		{
			if (string.IsNullOrEmpty(target))
			{
				return target;
			}
			string path = target;
			// A target without any root is joined to base_path, or to cd_path when base_path is
			// empty.
			if (root_length(target) == 0)
			{
				path = common_dir_add(string.IsNullOrEmpty(base_path) ? cd_path : base_path, target);
			}
			else if (root_length(target) == 1 && !string.IsNullOrEmpty(cd_path) && root_length(cd_path) > 1 && cd_path[1] == ':')
			{
				//ドライブ指定なしのルート
				path = cd_path.Substring(0, 2) + target;
			}
			// A target of root length 1 borrows the drive of cd_path, so "\x" with cd_path "D:\w"
			// becomes "D:\x". Drive-relative targets such as "C:x" are left as written.
			return resolve_flg ? path_resolve(path) : path;
		}

		/// <summary>
		/// コマンドライン文字列を実行ファイルとパラメータに分ける（実行ファイルは基準ディレクトリで補完）
		/// </summary>
		public static bool get_command_and_param(string cmdline, string base_dir, out string exe, out string param)
		{
			exe = null;
			param = string.Empty;
			if (string.IsNullOrEmpty(cmdline) || cmdline.Trim().Length == 0)
			{
				return false;
			}
			string line = cmdline.Trim();
			int idx;
			// A quoted executable ends at the next quote; if there is no closing quote, the rest
			// of the line is the executable and param stays empty.
			if (line[0] == '"')
			{
				idx = line.IndexOf('"', 1);
				if (idx == -1)
				{
					exe = line.Substring(1);
				}
				else
				{
					exe = line.Substring(1, idx - 1);
					// For example, a line of "C:\p q\a.exe" in quotes followed by -x gives exe
					// C:\p q\a.exe and param -x.
					param = line.Substring(idx + 1).Trim();
				}
			}
			else if ((idx = line.IndexOf(' ')) != -1)
			{
				// Without quotes, the first space separates the executable from its parameters.
				exe = line.Substring(0, idx);
				param = line.Substring(idx + 1).Trim();
			}
			else
			{
				exe = line;
			}
			// An empty pair of quotes leaves exe empty, and that input is rejected.
			if (string.IsNullOrEmpty(exe))
			{
				return false;
			}
			// Only an executable with no root at all is joined to base_dir; "C:a.exe" and "\a.exe"
			// are kept as written.
			if (root_length(exe) == 0)
			{
				exe = common_dir_add(base_dir, exe);
			}
			return true;
		}

		/// <summary>
		/// pathがparentと同じか、その配下にあるか
		/// </summary>
		public static bool sub_dir_member_check(string parent, string path)
		{
			if (parent == null || path == null)
			{
				return false;
			}
			// Equality is tested first because common_dir_delete returns empty for identical
			// paths.
			if (path_equals(parent, path))
			{
				return true;
			}
			string rel = common_dir_delete(trim_end_sep(path), parent);
			return !string.IsNullOrEmpty(rel);
		}

		/// <summary>
		/// pathがparentの直下のメンバーか
		/// </summary>
		public static bool path_next_member(string parent, string path)
		{
			if (parent == null || path == null)
			{
				return false;
			}
			// Trimming path first lets a folder entry such as "C:\a\b\" count as a direct member
			// of "C:\a". The relative part must then be non-empty and free of separators.
			string rel = common_dir_delete(trim_end_sep(path), parent);
			return !string.IsNullOrEmpty(rel) && rel.IndexOfAny(sep_chars) == -1;
		}

		/// <summary>
		/// cur_prefixより1階層深いfullの先頭部分（無い場合はnull）
		/// </summary>
		public static string path_next_level(string full, string cur_prefix)
		{
			if (string.IsNullOrEmpty(full))
			{
				return null;
			}
			string t = trim_end_sep(full);
			int start;
			if (string.IsNullOrEmpty(cur_prefix))
			{
				start = root_length(t);
			}
			else
			{
				string p = trim_end_sep(cur_prefix);
				if (p.Length >= t.Length || string.Compare(t, 0, p, 0, p.Length, StringComparison.OrdinalIgnoreCase) != 0)
				{
					return null;
				}
				start = p.Length;
				// A prefix shorter than the root, such as "C:" for "C:\a", is widened to the root
				// so that the root's separator is not treated as the next boundary.
				if (start < root_length(t))
				{
					start = root_length(t);
				}
				else if (!is_sep(t[start - 1]) && !is_sep(t[start]))
				{
					// This is reached when the prefix ends in the middle of an element, as with
					// prefix "C:\a" against "C:\ab\c".
					return null;
				}
			}
			while (start < t.Length && is_sep(t[start]))
			{
				start++;
			}
			if (start >= t.Length)
			{
				return null;
			}
			int idx = t.IndexOfAny(sep_chars, start);
			// For "C:\a\b\c" with prefix "C:\a", start skips the separator to index 5 and the next
			// separator is at 6, giving "C:\a\b". With an empty prefix the result is "C:\a".
			return idx == -1 ? t : t.Substring(0, idx);
		}

		/// <summary>
		/// 先頭と末尾の区切り文字を取り除く
		/// </summary>
		public static string path_sep_trim(string s)
		{
			return s == null ? null : s.Trim(sep_chars);
		}

		/// <summary>
		/// パスの並び順の比較（要素ごとに比較し、親が先になる）
		/// </summary>
		public static int path_comp(string a, string b)
		{
			// Comparing element by element keeps a folder's contents together: "a\b" sorts before
			// "a b", although plain ordinal order would put the space first.
			string[] a_parts = (a ?? string.Empty).Split(sep_chars, StringSplitOptions.RemoveEmptyEntries);
			string[] b_parts = (b ?? string.Empty).Split(sep_chars, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < a_parts.Length && i < b_parts.Length; i++)
			{
				int ret = string.Compare(a_parts[i], b_parts[i], StringComparison.OrdinalIgnoreCase);
				if (ret != 0)
				{
					return ret;
				}
			}
			// When one list is a prefix of the other, the shorter one (the parent) sorts first;
			// null is treated as empty and sorts before any non-empty path.
			return a_parts.Length - b_parts.Length;
		}

		/// <summary>
		/// フルパスが除外パターン（ワイルドカード可）のいずれかに一致するか
		/// </summary>
		public static bool path_match(string path, List<string> patterns)
		{
			if (path == null || patterns == null)
			{
				return false;
			}
			// The path and each pattern are lowercased and stripped of trailing separators before
			// common.wild_str_match sees them, so case and trailing separators do not affect the
			// result. Empty patterns are skipped.
			string p = trim_end_sep(path).ToLowerInvariant();
			foreach (string pattern in patterns)
			{
				if (!string.IsNullOrEmpty(pattern) && common.wild_str_match(p, trim_end_sep(pattern).ToLowerInvariant()))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// aとbの先頭から一致する部分のパス（一致しない場合はnull）
		/// </summary>
		public static string path_match_str(string a, string b)
		{
			if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
			{
				return null;
			}
			string a_root, b_root;
			List<string> a_parts = split_path(a, out a_root);
			List<string> b_parts = split_path(b, out b_root);
			// Paths with different roots share no prefix.
			if (!string.Equals(root_key(a_root), root_key(b_root), StringComparison.OrdinalIgnoreCase))
			{
				return null;
			}
			int n = 0;
			while (n < a_parts.Count && n < b_parts.Count && string.Equals(a_parts[n], b_parts[n], StringComparison.OrdinalIgnoreCase))
			{
				n++;
			}
			// With no root and no shared element there is nothing to return, but a shared root
			// alone, such as "C:\", is still returned.
			if (n == 0 && a_root.Length == 0)
			{
				return null;
			}
			// The result uses a's spelling, so "C:\A\b\x" and "c:\a\B\y" give "C:\A\b".
			return a_root + string.Join(sep.ToString(), a_parts.GetRange(0, n).ToArray());
		}

		/// <summary>
		/// パスを整える（"C:"は"C:\"に、重複・末尾の区切り文字は取り除く）
		/// </summary>
		public static string path_clean(string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return path;
			}
			string root;
			List<string> parts = split_path(path, out root);
			root = root.Replace(Path.AltDirectorySeparatorChar, sep);
			// A bare drive root is completed: "C:" becomes "C:\".
			if (root.Length == 2 && root[1] == ':')
			{
				root += sep;
			}
			else if (root.Length > 2 && root[1] != ':')
			{
				//UNCパスのルート内の区切り文字を整える
				string[] unc = root.Split(sep_chars, StringSplitOptions.RemoveEmptyEntries);
				// Separators inside the UNC root are unified, so on Windows "//srv/share/x"
				// becomes "\\srv\share\x". A root holding only a server name gets no trailing
				// separator.
				root = new string(sep, 2) + string.Join(sep.ToString(), unc) + (unc.Length > 1 ? sep.ToString() : string.Empty);
			}
			// trim_end_sep keeps the root's separator, so "C:" with no parts gives "C:\" while
			// "C:\a\" gives "C:\a".
			return trim_end_sep(root + string.Join(sep.ToString(), parts.ToArray()));
		}

		/// <summary>
		/// パスとして使えるか（exist_flgがtrueの場合はディスク上に存在するか）
		/// </summary>
		public static bool path_valid_check(string path, bool exist_flg)
		{
			// A path must have a root, so plain relative names fail, while drive-relative "C:x"
			// and "\x" pass.
			if (string.IsNullOrEmpty(path) || path.IndexOfAny(Path.GetInvalidPathChars()) != -1 || root_length(path) == 0)
			{
				return false;
			}
			if (exist_flg)
			{
				return File.Exists(path) || Directory.Exists(path);
			}
			return true;
		}

		/// <summary>
		/// フォルダに書き込み可能か
		/// </summary>
		public static bool write_possible(string dir)
		{
			try
			{
				if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
				{
					return false;
				}
				DirectoryInfo di = new DirectoryInfo(dir);
				// A root longer than one character, such as "C:\", is checked as a drive, and a
				// CD-ROM drive or a drive that is not ready counts as not writable.
				if (Path.GetPathRoot(di.FullName).Length > 1)
				{
					DriveInfo drive = new DriveInfo(Path.GetPathRoot(di.FullName));
					if (drive.DriveType == DriveType.CDRom || !drive.IsReady)
					{
						return false;
					}
				}
				//Windowsのフォルダの読み取り専用属性は書き込み可否を表さないので、それ以外の場合のみ見る
				return Path.DirectorySeparatorChar == '\\' || (di.Attributes & FileAttributes.ReadOnly) == 0;
			}
			catch (Exception)
			{
				// Any exception while inspecting the folder or drive yields false.
				return false;
			}
		}

		/// <summary>
		/// '/'を区切り文字に変換する
		/// </summary>
		public static string dir_sep_char_change(string s)
		{
			return s == null ? null : s.Replace('/', sep).Replace(Path.AltDirectorySeparatorChar, sep);
		}

		/// <summary>
		/// 最後に区切り文字が必要なら付加、不要なら取り除く
		/// </summary>
		public static void set_dir_separator(ref string path, bool need_sep)
		{
			if (string.IsNullOrEmpty(path))
			{
				return;
			}
			// All trailing separators are trimmed, so "C:\" with need_sep false becomes "C:",
			// unlike trim_end_sep, which keeps the root.
			path = path.TrimEnd(sep_chars);
			if (need_sep)
			{
				path += sep;
			}
		}

		/// <summary>
		/// ダブルクォーテーションで囲む
		/// </summary>
		public static string add_double_quot(string s)
		{
			return "\"" + s + "\"";
		}

		/// <summary>
		/// パスをリストに追加する（重複は追加しない）
		/// </summary>
		/// <param name="arc_flg">圧縮ファイル内のパスか（フォルダは末尾に区切り文字を付ける）</param>
		/// <param name="parent_check_flg">親がリストにあれば追加せず、フォルダなら配下をリストから除く</param>
		public static bool add_path_list(string path, bool dir_flg, List<string> list, bool arc_flg, bool parent_check_flg)
		{
			if (string.IsNullOrEmpty(path) || list == null)
			{
				return false;
			}
			string p = path;
			if (arc_flg)
			{
				// Only archive paths get a trailing separator set from dir_flg, because dir_check
				// identifies archive folders by it; local paths are stored as given.
				set_dir_separator(ref p, dir_flg);
			}
			foreach (string item in list)
			{
				// path_equals ignores case and trailing separators, so "a\" and "A" count as
				// duplicates.
				if (path_equals(item, p))
				{
					return false;
				}
			}
			if (parent_check_flg)
			{
				// A path already covered by an ancestor in the list is not added.
				if (check_parent_item_exists(list, p))
				{
					return false;
				}
				if (dir_flg)
				{
					// Adding a folder removes the entries beneath it, so with this flag the list
					// does not keep a folder alongside its contents.
					list.RemoveAll(item => sub_dir_member_check(p, item));
				}
			}
			list.Add(p);
			return true;
		}

		/// <summary>
		/// parentがpathと同じか、pathの親であるか
		/// </summary>
		public static bool check_parent_item_exists(string path, string parent)
		{
			// The argument order is reversed from sub_dir_member_check: here path is the possible
			// descendant and parent the possible ancestor.
			return sub_dir_member_check(parent, path);
		}

		/// <summary>
		/// pathの親（祖先）がリストに含まれているか
		/// </summary>
		public static bool check_parent_item_exists(List<string> list, string path)
		{
			if (list == null || path == null)
			{
				return false;
			}
			foreach (string item in list)
			{
				// sub_dir_member_check also returns true for equal paths, so equal entries are
				// excluded first and only a proper ancestor counts.
				if (!path_equals(item, path) && sub_dir_member_check(item, path))
				{
					return true;
				}
			}
			return false;
		}
	}
}
