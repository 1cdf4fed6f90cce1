using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EMLConverterWizard.Tests
{
    public class StartTests
    {
        [Fact]
        public void The_start_opens_the_wizard_on_its_first_step_with_the_edition_format_list()
        {
            Wizard.StartDialogCloser();
            MainWindow window = null;
            Thread ui = new Thread(() => typeof(MainWindow).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            int step = 0, formats = 0;
            Wizard.Pump(() => (window = FindWindow()) != null && window.IsHandleCreated
                && (int)window.Invoke(new Func<int>(() => (int)typeof(MainWindow).GetField("wizardStep", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window))) == 1);
            bool firstShown = false, backEnabled = true;
            window.Invoke(new Action(() =>
            {
                step = (int)typeof(MainWindow).GetField("wizardStep", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
                firstShown = Find<Panel>(window, "stepPanel1").Visible && !Find<Panel>(window, "stepPanel2").Visible;
                backEnabled = Find<Button>(window, "backButton").Enabled;
                formats = Find<ComboBox>(window, "formatComboBox").Items.Count;
            }));
            Assert.Equal(1, step);
            Assert.True(firstShown);
            Assert.False(backEnabled);
            // No edition flag is set, so the list keeps formats 0 to 20.
            Assert.Equal(21, formats);
            window.Invoke(new Action(window.Dispose));
        }

        private static MainWindow FindWindow()
        {
            foreach (Form form in Application.OpenForms) if (form is MainWindow main) return main;
            return null;
        }

        private static T Find<T>(MainWindow window, string name) => (T)typeof(MainWindow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(window);
    }
}
