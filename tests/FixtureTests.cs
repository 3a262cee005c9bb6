/*
 * xUnit tests that drive the Fixture plugin through the menu item it adds. They check that its
 * window is reused, that text and integer calls behave as asserted, and that device calls reach
 * whichever interface is picked in the window's combo box. Each test gets a fresh plugin and menu,
 * resets the shared interfaces first and disposes any Fixture windows afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OptoFactoryWorks.Interface;
using Xunit;


namespace Fixture
{
    public class FixtureTests : IDisposable
    {
        Fixture plugin = new Fixture();
        ToolStripMenuItem menu = new ToolStripMenuItem();

        public FixtureTests()
        {
            //The host's interfaces are shared: start each test from closed, empty ones
            foreach (DeviceInterface device in DeviceInterface.All)
            {
                device.CloseConnect();
                device.ClearBuffer();
                device.SetDetectString("");
            }
            plugin.AddInMenu(menu);
        }

        public void Dispose()
        {
            // ToList copies the list first, since disposing a form removes it from OpenForms while
            // it is being walked.
            foreach (Form form in Application.OpenForms.OfType<Fixturefrm>().ToList())
            {
                form.Dispose();
            }
        }

        Fixturefrm Open()
        {
            menu.DropDownItems[0].PerformClick();
            // Single fails if a click opened a second window instead of reusing the first.
            return Application.OpenForms.OfType<Fixturefrm>().Single();
        }

        void Pick(string name)
        {
            ComboBox interfaces = Open().Controls.OfType<ComboBox>().Single();
            // FindStringExact gives -1 for an unknown name, and that index clears the selection.
            interfaces.SelectedIndex = interfaces.FindStringExact(name);
        }

        [Fact]
        public void MenuReopensTheSameWindowThatShowsSetText()
        {
            Assert.Equal("Fixture", menu.DropDownItems[0].Text);
            Fixturefrm form = Open();
            form.Close();
            Assert.False(form.Visible);
            Assert.Same(form, Open());
            Assert.True(form.Visible);
            plugin.SetText("two words");
            Assert.Equal("two words", form.Controls.OfType<TextBox>().Single().Text);
        }

        [Fact]
        public void AddWrapsOnOverflow()
        {
            // int.MaxValue + 1 must wrap to int.MinValue rather than throw.
            Assert.Equal(int.MinValue, plugin.cAdd(int.MaxValue, 1));
        }

        [Fact]
        public void NoInterfacePickedGivesNull()
        {
            Open();
            plugin.Connect("fixture");
            plugin.SendString("hello");
            Assert.Null(plugin.ReadString());
            Assert.Null(plugin.SendReceiveString("ping", 10));
        }

        [Fact]
        public void ConnectedInterfaceAnswersUntilDisconnect()
        {
            Pick("COM1");
            plugin.Connect("fixture");
            plugin.SendString("hello");
            Assert.Equal("hello", plugin.ReadString());
            plugin.SendString("old");
            // The earlier "old" must not show up in the reply.
            Assert.Equal("ping", plugin.SendReceiveString("ping", 500));
            plugin.SetDetectString(";");
            plugin.SendString("a;b");
            // Reads up to and including ";", leaving "b", which ClearBuffer then drops.
            Assert.Equal("a;", plugin.ReadString());
            plugin.ClearBuffer();
            Assert.Equal("", plugin.ReadString());
            plugin.Disconnect("fixture");
            plugin.SendString("lost");
            Assert.Equal("", plugin.ReadString());
        }

        [Fact]
        public void CallsGoToThePickedInterface()
        {
            Pick("COM2");
            plugin.Connect("fixture");
            plugin.SendString("two");
            Pick("COM1");
            // COM1 never got "two", while COM2 still holds it, so the data stays with the
            // interface and not with the plugin.
            Assert.Equal("", plugin.ReadString());
            Pick("COM2");
            Assert.Equal("two", plugin.ReadString());
        }
    }
}
