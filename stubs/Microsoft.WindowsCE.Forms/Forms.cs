// Stand-in for Microsoft.WindowsCE.Forms, the device forms assembly of the .NET Compact
// Framework: InputPanel, HardwareButton and HardwareKeys with the members G-Watch calls. This
// machine has no soft keyboard and no application keys: the panel keeps its Enabled flag and
// raises EnabledChanged, a hardware button keeps the control and key it is given.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel
    {
        private bool enabled = false;

        public event EventHandler EnabledChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                    return;
                enabled = value;
                if (EnabledChanged != null)
                    EnabledChanged(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// The application keys, with the key codes a device sends for them.
    /// </summary>
    public enum HardwareKeys
    {
        ApplicationKey1 = 0xC1,
        ApplicationKey2 = 0xC2,
        ApplicationKey3 = 0xC3,
        ApplicationKey4 = 0xC4,
        ApplicationKey5 = 0xC5,
        ApplicationKey6 = 0xC6
    }

    public class HardwareButton
    {
        private Control associatedcontrol;
        private HardwareKeys hardwarekey;

        public Control AssociatedControl
        {
            get { return associatedcontrol; }
            set { associatedcontrol = value; }
        }

        public HardwareKeys HardwareKey
        {
            get { return hardwarekey; }
            set { hardwarekey = value; }
        }
    }
}
