/*
 * Defines a host plugin that adds a menu entry for opening one shared form, and forwards device
 * calls to whatever interface that form reports as current. The forwarded calls are connect,
 * disconnect, send, detect-string, read, send-and-receive and buffer clearing. Each forwarding
 * method asks the form for its current interface at the moment of the call and does nothing when
 * there is none; the two reading methods then return null. A separate class holds the five strings
 * of one detect-and-callback rule and has no logic of its own.
 */
using System;
using OptoFactoryWorks.Tool;
using OptoFactoryWorks.Core;
using OptoFactoryWorks.GUILib;
using System.Windows.Forms;
using Microsoft.Win32;
using OptoFactoryWorks;
using OptoFactoryWorks.Interface;


namespace Fixture
{
    /// <summary>
    /// Holds one callback rule as plain strings; every constructor parameter defaults to an empty
    /// string, so callers may set any subset and leave the rest empty.
    /// </summary>
    public class CallbackSetting
    {
        string _name = "";      //Name of detect message
        string _matchtype = ""; //type of match
        string _actiontype = ""; //Callback Action type        
        string _message = "";  //Callback message    
        string _parameter = "";//parameter of message


        public CallbackSetting(string name = "", string matchtype = "", string acttype = "", string message = "", string param = "")
        {
            _name = name;
            _matchtype = matchtype;
            _actiontype = acttype;
            _message = message;
            _parameter = param;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Match
        {
            get { return _matchtype; }
            set { _matchtype = value; }
        }

        public string Action
        {
            get { return _actiontype; }
            set { _actiontype = value; }
        }


        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public string Parameter
        {
            get { return _parameter; }
            set { _parameter = value; }
        }
    }


    public class Fixture : PluginBase
    {
        /// <summary>
        /// Created once in the constructor and reused for every menu click and every device call;
        /// the device methods reach the interface only through this form.
        /// </summary>
        Fixturefrm myfrm;

        public Fixture()
        {
            myfrm = new Fixturefrm();
        }

        public override string Name
        {
            //function-defining name
            get
            {
                return "Fixture";
            }
        }

        public override Form[] EmbededUIs
        {
            //embed forms
            get
            {
                // Null means the plugin offers the host no embedded forms.
                return null;
            }

        }

        public override Control[] EmbededControls
        {
            //embed controls
            get
            {
                return null;
            }
        }


        public override void RegisterEvent()
        {
        }


        /// <summary>
        /// Adds one submenu item, labelled with Name, under the menu the host passes in; clicking
        /// it runs OnMenu.
        /// </summary>
        public override void AddInMenu(ToolStripMenuItem menu)
        {
            ToolStripMenuItem submenu = new ToolStripMenuItem();
            submenu.Text = Name;
            submenu.Click += OnMenu;
            menu.DropDownItems.Add(submenu);
        }

        private void OnMenu(object sender, EventArgs args)
        {
            // Show is followed by BringToFront, so a form already open behind other windows is
            // raised.
            myfrm.Show();
            myfrm.BringToFront();
        }

        public void SetText(string str)
        {
            myfrm.UpdateTextBox(str);
        }


        /// <summary>
        /// Plain integer addition that does not touch the form; for example, 2 and 3 give 5.
        /// </summary>
        public int cAdd(int a, int b)
        {
            return a + b;
        }
        
        /// <summary>
        /// The dev argument is not used; the connection opened is the form's current interface,
        /// which is looked up once for the null check and again for the call.
        /// </summary>
        public void Connect(string dev)
        {
            //Opens a connection to device
            if (myfrm.GetCurrentInterface() != null)
            {
                myfrm.GetCurrentInterface().OpenConnect();
            }
        }

        public void Disconnect(string dev)
        {
            //Close a connection to device
            if (myfrm.GetCurrentInterface() != null)
            {
                myfrm.GetCurrentInterface().CloseConnect();
            }
        }

        public void SendString(string cmd)
        {
            //Sends a command to device
            if (myfrm.GetCurrentInterface() != null)
            {
                myfrm.GetCurrentInterface().SendCmd(cmd);
            }
        }

        public void SetDetectString(string detect)
        {
            //Sets the string that plugin detects.
            if (myfrm.GetCurrentInterface() != null)
            {
                myfrm.GetCurrentInterface().SetDetectString(detect);
            }
        }

        public string ReadString()
        {
            //Read a String. If no interface is selected, return null.
            if (myfrm.GetCurrentInterface() != null)
            {
                return myfrm.GetCurrentInterface().ReadString();
            }
            return null;
        }

        /// <summary>
        /// ms is passed through unchanged as the wait limit; with no interface the method returns
        /// null at once, without waiting.
        /// </summary>
        public string SendReceiveString(string cmd, int ms)
        {
            //Send a command to device and wait response of device until timeout is exceed. (ms)
            if (myfrm.GetCurrentInterface() != null)
            {
                return myfrm.GetCurrentInterface().SendReceiveString(cmd, ms);
            }
            return null;
        }

        public void ClearBuffer()
        {
            //Clear Received Buffer
            if (myfrm.GetCurrentInterface() != null)
            {
                myfrm.GetCurrentInterface().ClearBuffer();
            }
        }
    }


}
