using System.Windows.Forms;

namespace EMLConverterWizard
{
    public partial class MainWindow : Form
    {
    }
}
