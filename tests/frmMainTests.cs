/*
 * Drives frmMain through its tray icon, timer handler and menu items, reaching private fields
 * through the Forms helpers. Most tests go through WithShownMain, which shows the form so that its
 * Load takes the static application mutex, and afterwards releases that mutex. The second-instance
 * test instead has another thread hold the mutex while a new form loads, and the About test never
 * shows its form.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using W32416.Resource;
using Xunit;

namespace W32416.Tests
{
    public class frmMainTests
    {
        static Mutex ApplicationMutex
        {
            get { return (Mutex)typeof(frmMain).GetField("m_ApplicationMutex", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>
        /// Shows a frmMain as the program starts it, and afterwards closes it and gives back the
        /// mutex that its Load took, so that the next test's form can start.
        /// </summary>
        static void WithShownMain(Action<frmMain> job)
        {
            frmMain main = new frmMain();
            try
            {
                main.Show();
                Application.DoEvents();
                job(main);
            }
            finally
            {
                main.Close();
                // A Mutex is owned by the thread that acquired it, and ReleaseMutex must run on
                // that thread; Show ran Load on this thread, so releasing here frees the mutex for
                // the next test.
                ApplicationMutex.ReleaseMutex();
            }
        }

        static string[] MenuTexts(NotifyIcon tray)
        {
            // Copies the tray menu's item texts so the whole menu can be compared with one
            // Assert.Equal; separators appear as items whose text is "-".
            string[] texts = new string[tray.ContextMenu.MenuItems.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = tray.ContextMenu.MenuItems[i].Text;
            return texts;
        }

        [Fact]
        public void StartCreatesTheControlAndShowsTheTrayIconAndMenu()
        {
            WithShownMain(main =>
            {
                W32CPU.ctlW32416 ctl = Forms.Field<W32CPU.ctlW32416>(main, "m_ctlW32CPU");
                Assert.NotNull(ctl);
                Assert.Same(Forms.Field<Panel>(main, "pnlWorkspace"), ctl.Parent);
                NotifyIcon tray = Forms.Field<NotifyIcon>(main, "ntfABCVI");
                Assert.True(tray.Visible);
                Assert.Equal("Soft PLC S7", tray.Text);
                Assert.Equal(new[] { "About", "-", "State", "-", "Exit" }, MenuTexts(tray));
            });
        }

        [Fact]
        public void SecondInstanceIsToldAndClosesWithoutAControl()
        {
            ManualResetEvent held = new ManualResetEvent(false);
            ManualResetEvent done = new ManualResetEvent(false);
            // The helper thread takes the mutex and holds it until done is set, then releases it
            // itself, since only the owning thread may release a Mutex.
            Thread other = new Thread(() => { ApplicationMutex.WaitOne(); held.Set(); done.WaitOne(); ApplicationMutex.ReleaseMutex(); });
            other.Start();
            held.WaitOne();
            frmMain main = new frmMain();
            try
            {
                // Load opens a modal message box; CloseDialog closes the first visible form other
                // than the frmMain and hands it back so its text field can be read.
                Form box = Forms.CloseDialog(() => main.Show(), form => !(form is frmMain));
                Assert.Equal("Any other W32CPU Application is already running!", Forms.Field<string>(box, "msgbox_text"));
                Application.DoEvents();
                Assert.Null(Forms.Field<W32CPU.ctlW32416>(main, "m_ctlW32CPU"));
                Assert.Empty(Forms.Field<Panel>(main, "pnlWorkspace").Controls);
                Assert.True(main.IsDisposed);
            }
            finally
            {
                // Setting done lets the helper release the mutex, and Join waits for that, so the
                // next test finds the mutex free.
                done.Set();
                other.Join();
            }
        }

        [Fact]
        public void TrayIconFollowsTheState()
        {
            WithShownMain(main =>
            {
                W32CPU.ctlW32416 ctl = Forms.Field<W32CPU.ctlW32416>(main, "m_ctlW32CPU");
                NotifyIcon tray = Forms.Field<NotifyIcon>(main, "ntfABCVI");
                Color red = Color.FromArgb(255, 0, 0), yellow = Color.FromArgb(255, 255, 0), green = Color.FromArgb(0, 160, 0);
                object[][] table =
                {
                    new object[] { SysState.INVALID, red },
                    new object[] { SysState.RESET, red },
                    new object[] { SysState.INITMEMORY, red },
                    new object[] { SysState.HALT, red },
                    new object[] { SysState.STOP, red },
                    new object[] { SysState.FAULT, red },
                    new object[] { SysState.STARTUP, yellow },
                    new object[] { SysState.POWERON, yellow },
                    new object[] { SysState.READ, green },
                };
                foreach (object[] row in table)
                {
                    // RUN first, so each state has to set its own icon (READ keeps the green one).
                    foreach (SysState next in new[] { SysState.RUN, (SysState)row[0] })
                    {
                        ctl.setSystemState((int)next);
                        // One tick per state: the control reports STARTUP or POWERON only on the
                        // first read and RUN after that, so a second tick would show the RUN icon
                        // instead.
                        Forms.Handler(main, "tActualState_Tick");
                    }
                    using (Bitmap icon = tray.Icon.ToBitmap())
                        Assert.True(((Color)row[1]).ToArgb() == icon.GetPixel(8, 8).ToArgb(), row[0].ToString());
                }

                // The icon that a change replaces is freed.
                Icon replaced = tray.Icon;
                ctl.setSystemState((int)SysState.HALT);
                Forms.Handler(main, "tActualState_Tick");
                // HALT differs from the last row's READ, so the tick replaces the icon; ToBitmap
                // on the replaced one must then throw because it was disposed.
                Assert.Throws<ObjectDisposedException>(() => replaced.ToBitmap());
            });
        }

        [Fact]
        public void StateMenuOpensTheStateDialogOnTheSameControl()
        {
            WithShownMain(main =>
            {
                // Clicking the State item opens frmState modally; once the timer closes it, its
                // control field must be the very same object as the main form's.
                Form state = Forms.CloseDialog(Forms.Field<MenuItem>(main, "mnuTray_State").PerformClick, form => form is frmState);
                Assert.Same(Forms.Field<W32CPU.ctlW32416>(main, "m_ctlW32CPU"), Forms.Field<W32CPU.ctlW32416>(state, "m_ctlW32CPU"));
            });
        }

        [Fact]
        public void AboutMenuOpensTheAboutDialogWithNameAndVersion()
        {
            frmMain main = new frmMain();
            // The form is never shown here, so its Load never runs, no mutex is taken, and it only
            // needs disposing at the end.
            Form about = Forms.CloseDialog(Forms.Field<MenuItem>(main, "mnuTray_About").PerformClick, form => form is frmAbout);
            Assert.Equal("About - Soft PLC S7", about.Text);
            Assert.Equal("Soft PLC S7 Control Center", Forms.Field<Label>(about, "lblName").Text);
            string version = typeof(frmAbout).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
            Assert.Equal("Version " + version, Forms.Field<Label>(about, "lblVersion").Text);
            main.Dispose();
        }

        [Fact]
        public void ExitHidesTheTrayIconAndClosesTheForm()
        {
            WithShownMain(main =>
            {
                Forms.Field<MenuItem>(main, "mnuTray_Exit").PerformClick();
                Assert.False(Forms.Field<NotifyIcon>(main, "ntfABCVI").Visible);
                Assert.True(main.IsDisposed);
            });
        }
    }
}
