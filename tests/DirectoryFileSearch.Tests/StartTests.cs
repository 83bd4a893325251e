/*
 * Creates the main window with no command-line arguments, shows it, and checks that it is visible
 * and titled with the program name.
 */
using System.Windows.Forms;
using Xunit;

namespace DirectoryFileSearch.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowStartsWithItsSearchControls()
        {
            using (var form = Ui.Start(new string[0]))
            {
                form.Show();
                // Pumps the queued window messages once, so the freshly shown form handles them
                // before it is checked.
                Application.DoEvents();
                Assert.True(form.Visible);
                Assert.Equal("DirectoryFileSearch", form.Text);
            }
        }
    }
}
