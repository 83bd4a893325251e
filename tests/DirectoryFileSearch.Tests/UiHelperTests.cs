using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    /// <summary>
    /// UI helpers (common_ListView, common_WM, Form_OverWriteCheck, Form_Password) through the main
    /// window's jobs that use them.
    /// </summary>
    public class UiHelperTests
    {
        static T Field<T>(object obj, string name)
        {
            return (T)obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(obj);
        }

        static object Call(object obj, string name, params object[] args)
        {
            return obj.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(obj, args);
        }

        static string[] Names(ListView lv)
        {
            return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void CompressModeListSortsByColumnAndReversesOnTheSecondClick()
        {
            string dir = Ui.NewDir();
            try
            {
                Directory.CreateDirectory(Path.Combine(dir, "sub"));
                File.WriteAllBytes(Path.Combine(dir, "a.txt"), new byte[3000]);     // 2.93 KB
                File.WriteAllBytes(Path.Combine(dir, "B.txt"), new byte[900]);      // 900 B
                File.WriteAllBytes(Path.Combine(dir, "c.txt"), new byte[1100000]);  // 1.05 MB
                using (var form = new Form1(new string[0]))
                {
                    form.Show();
                    Application.DoEvents();
                    var lv = Field<ListView>(form, "listView2");
                    Ui.Dialogs(() =>
                    {
                        form.compress_mode_start(dir);
                        Ui.Until(() => lv.Items.Count == 4);
                    });

                    // size column: folders (no size) first, then by bytes, not by the shown text
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(1));
                    Assert.Equal(new[] { "sub", "B.txt", "a.txt", "c.txt" }, Names(lv));
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(1));
                    Assert.Equal(new[] { "c.txt", "a.txt", "B.txt", "sub" }, Names(lv));
                    // another column starts ascending again: folders first, names ignore case
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(0));
                    Assert.Equal(new[] { "sub", "a.txt", "B.txt", "c.txt" }, Names(lv));
                    Call(form, "listView2_ColumnClick", lv, new ColumnClickEventArgs(0));
                    Assert.Equal(new[] { "c.txt", "B.txt", "a.txt", "sub" }, Names(lv));
                }
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
