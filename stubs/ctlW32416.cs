// Stand-in for the soft PLC controller control W32CPU.ctlW32416, a device that can't be had here.
// It only keeps the operating state so that the forms can run: it starts stopped (HALT), a
// requested STARTUP or POWERON is read once as it is and as RUN from then on, and any other
// requested state stays until the next request.
using System.Windows.Forms;

using W32416.Resource;

namespace W32CPU
{
    public class ctlW32416 : UserControl
    {
        private int m_state = (int)SysState.HALT;

        public ctlW32416(int instance)
        {
        }

        public int getSystemState()
        {
            int state = m_state;
            if (state == (int)SysState.STARTUP || state == (int)SysState.POWERON)
                m_state = (int)SysState.RUN;
            return state;
        }

        public void setSystemState(int state)
        {
            m_state = state;
        }
    }
}
