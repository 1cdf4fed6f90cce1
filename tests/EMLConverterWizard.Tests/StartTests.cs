using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_start_opens_the_wizard_on_its_first_step_with_the_edition_format_list()
        {
            MainWindow window = null;
            int step = 0, formats = 0;
            bool firstShown = false, backEnabled = true;
            // The program's own start runs on this thread; a timer in its message loop looks at
            // the window once it is on a step, then ends the loop.
            Timer look = new Timer { Interval = 50 };
            look.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms) if (form is MainWindow main) window = main;
                if (window == null || (step = Find<int>(window, "wizardStep")) == 0) return;
                firstShown = Find<Panel>(window, "stepPanel1").Visible && !Find<Panel>(window, "stepPanel2").Visible;
                backEnabled = Find<Button>(window, "backButton").Enabled;
                formats = Find<ComboBox>(window, "formatComboBox").Items.Count;
                look.Stop();
                Application.ExitThread();
            };
            look.Start();
            using (Wizard.AnswerDialogs()) typeof(MainWindow).Assembly.EntryPoint.Invoke(null, null);
            window.Dispose();
            Assert.Equal(1, step);
            Assert.True(firstShown);
            Assert.False(backEnabled);
            // No edition flag is set, so the list keeps formats 0 to 20.
            Assert.Equal(21, formats);
        }

        private static T Find<T>(MainWindow window, string name) => (T)typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
    }
}
