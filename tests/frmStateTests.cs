/*
 * Checks frmState on a controller control of its own: how the state read on each timer tick sets
 * the status text and the enabled buttons, and which state each start or stop button requests.
 * LoseTheControl drops the form's control so that reads and requests fail, showing that failures
 * reach the status box or a message box. Each test shows the form, so Load runs, and closes it in
 * finally.
 */
using System.Reflection;
using System.Windows.Forms;

using W32416.Resource;
using Xunit;

namespace W32416.Tests
{
    public class frmStateTests
    {
        static void LoseTheControl(frmState state)
        {
            // With the field null, each later call through it throws NullReferenceException, whose
            // message the tests match by its opening words.
            typeof(frmState).GetField("m_ctlW32CPU", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(state, null);
        }

        [Fact]
        public void TickShowsTextAndButtonsForEachGroupOfStates()
        {
            W32CPU.ctlW32416 ctl = new W32CPU.ctlW32416(0);
            frmState state = new frmState(ctl);
            state.Show();
            try
            {
                // state, text, Kaltstart, Neustart, Stop
                object[][] table =
                {
                    new object[] { SysState.INVALID, "STOP", true, true, false },
                    new object[] { SysState.RESET, "STOP", true, true, false },
                    new object[] { SysState.INITMEMORY, "STOP", true, true, false },
                    new object[] { SysState.HALT, "STOP", true, true, false },
                    new object[] { SysState.POWERON, "START", false, false, false },
                    new object[] { SysState.STARTUP, "START", false, false, false },
                    new object[] { SysState.RUN, "RUN", false, false, true },
                    new object[] { SysState.STOP, "HALT", false, false, true },
                    new object[] { SysState.FAULT, "FAULT", false, false, true },
                    new object[] { SysState.READ, "FAULT", false, false, true },
                };
                // Each row sets the state and ticks once; POWERON and STARTUP are seen only on the
                // first tick, as the control reports RUN on later reads.
                foreach (object[] row in table)
                {
                    ctl.setSystemState((int)(SysState)row[0]);
                    Forms.Handler(state, "tActualState_Tick");
                    string because = row[0].ToString();
                    Assert.Equal(row[1], Forms.Field<TextBox>(state, "tbState").Text);
                    Assert.True((bool)row[2] == Forms.Field<Button>(state, "btnKaltstart").Enabled, because);
                    Assert.True((bool)row[3] == Forms.Field<Button>(state, "btnNeustart").Enabled, because);
                    Assert.True((bool)row[4] == Forms.Field<Button>(state, "btnStop").Enabled, because);
                    // btnWiederanlauf is expected disabled for every state in the table.
                    Assert.False(Forms.Field<Button>(state, "btnWiederanlauf").Enabled, because);
                }

                // A read that fails (here: the control is gone) leaves no stale state and no button.
                LoseTheControl(state);
                Forms.Handler(state, "tActualState_Tick");
                Assert.StartsWith("Object reference not set", Forms.Field<TextBox>(state, "tbState").Text);
                // Stop was enabled by the READ row before, so this shows the failed read also
                // turned the buttons off.
                Assert.False(Forms.Field<Button>(state, "btnStop").Enabled);
            }
            finally
            {
                state.Close();
            }
        }

        [Fact]
        public void ButtonsAskTheControlForColdStartWarmStartAndStop()
        {
            W32CPU.ctlW32416 ctl = new W32CPU.ctlW32416(0);
            frmState state = new frmState(ctl);
            state.Show();
            try
            {
                // Load has read HALT, so both starts are offered.
                Forms.Field<Button>(state, "btnKaltstart").PerformClick();
                // This read returns POWERON once and moves the control to RUN, so the following
                // tick shows RUN and enables Stop.
                Assert.Equal((int)SysState.POWERON, ctl.getSystemState());

                Forms.Handler(state, "tActualState_Tick");
                Assert.Equal("RUN", Forms.Field<TextBox>(state, "tbState").Text);
                Forms.Field<Button>(state, "btnStop").PerformClick();
                Assert.Equal((int)SysState.HALT, ctl.getSystemState());

                // Reading HALT leaves it unchanged, and this tick re-enables both starts so that
                // Neustart can be clicked.
                Forms.Handler(state, "tActualState_Tick");
                Forms.Field<Button>(state, "btnNeustart").PerformClick();
                Assert.Equal((int)SysState.STARTUP, ctl.getSystemState());

                // A request that fails is shown, not dropped.
                LoseTheControl(state);
                // The handlers are invoked directly, bypassing each button's Enabled state, so
                // Wiederanlauf is covered too; each must open a message box carrying the exception
                // message.
                foreach (string handler in new[] { "btnKaltstart_Click", "btnNeustart_Click", "btnWiederanlauf_Click", "btnStop_Click" })
                {
                    Form box = Forms.CloseDialog(() => Forms.Handler(state, handler), form => !(form is frmState));
                    Assert.StartsWith("Object reference not set", Forms.Field<string>(box, "msgbox_text"));
                }
            }
            finally
            {
                state.Close();
            }
        }
    }
}
