// Stand-in for Microsoft.WindowsCE.Forms.InputPanel, the device's soft keyboard. There is no
// keyboard to show here: it keeps Enabled and raises EnabledChanged when that changes.
using System;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    public class InputPanel : Component
    {
        public event EventHandler EnabledChanged;

        private bool enabled;

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if (enabled == value)
                {
                    return;
                }
                enabled = value;
                if (EnabledChanged != null)
                {
                    EnabledChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
