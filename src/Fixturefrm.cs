using System.Windows.Forms;
using OptoFactoryWorks.Interface;


namespace Fixture
{
    /// <summary>
    /// The plugin's one control window: the user picks the device interface here.
    /// </summary>
    public class Fixturefrm : Form
    {
        ComboBox interfaces = new ComboBox();
        TextBox textbox = new TextBox();

        public Fixturefrm()
        {
            interfaces.DropDownStyle = ComboBoxStyle.DropDownList;
            interfaces.Items.AddRange(DeviceInterface.All);
            interfaces.Dock = DockStyle.Top;
            textbox.Multiline = true;
            textbox.Dock = DockStyle.Fill;
            Controls.Add(textbox);
            Controls.Add(interfaces);
        }

        public void UpdateTextBox(string str)
        {
            textbox.Text = str;
        }

        public DeviceInterface GetCurrentInterface()
        {
            //null until the user picks one
            return interfaces.SelectedItem as DeviceInterface;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            //A close by the user only hides, so the menu shows this same window again
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}
