/*
 * Runs the program as a tray icon behind a window that is never shown. Main starts the form, and
 * its Load handler claims a named system mutex so that a second process stops there. When it gets
 * the mutex, Load creates the controller control and docks it in the workspace panel. Each
 * Activated event hides the window again, so the tray menu is the only way in: it opens the About
 * and State dialogs on the shared controller, or closes the form. A one-second timer polls the
 * controller and swaps the tray icon only when the state differs from m_state, the last state it
 * handled.
 */
using System;

using System.Threading;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using W32416.Resource; 


namespace W32416
{
    public class frmMain : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.NotifyIcon ntfABCVI;
        private System.Windows.Forms.ContextMenu mnuTray;
        private System.Windows.Forms.MenuItem mnuTray_Exit;
        private System.Windows.Forms.MenuItem mnuTray_About;
        private System.Windows.Forms.Panel pnlWorkspace;
        private System.Windows.Forms.MenuItem mnuTray_SeperatorAbout;
        private System.Windows.Forms.MenuItem mnuTray_State;
        private System.Windows.Forms.MenuItem mnuTray_SeparatorState;
        private System.Windows.Forms.Timer tActualState;

        private System.ComponentModel.IContainer components;	// Required designer variable.

        /// <summary>
        /// Set by Load when another process holds the mutex. Closing reads it to skip the wait
        /// cursor on that path.
        /// </summary>
        private bool m_StartupTwice = false;
        /// <summary>
        /// The mutex is created unowned when the class is first used. Only the WaitOne in Load
        /// takes ownership.
        /// </summary>
        private static Mutex m_ApplicationMutex = new Mutex(false, "W32CPU");			// ensure that only one instance of this app is running
	    

        private W32CPU.ctlW32416	m_ctlW32CPU;
        /// <summary>
        /// -1 at construction, so the first successful read counts as a change for any state other
        /// than -1.
        /// </summary>
        private int m_state;
        #endregion Fields 

        #region Constructors/Destructors	
        #region frmMain
        public frmMain()
	    {
		    // Any exception from InitializeComponent is swallowed here, so a failure leaves a
		    // partly built form with no message.
		    try
		    {						
			    //	Required for Windows Form Designer support
			    //
			    InitializeComponent();

                Text = "Soft PLC S7  Control Center";
                m_state = -1;
            }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }
        #endregion 

        #region Documentation 
	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
        #endregion
        protected override void Dispose( bool disposing )
	    {
		    try
		    {		    
			    if (disposing)
			    {
				    if (components != null)
				    {
					    components.Dispose();
				    }				
			    }
			    base.Dispose( disposing );
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }		
        #endregion

        #region Methods

        /// <summary>
        /// The program's start: runs the hidden main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Blocks until frmMain closes; closing this form ends the message loop and with it the
            // program.
            Application.Run(new frmMain());
        }

        #region Wizard Generated Code

        #region Documentation 
        /// <summary>
        /// This Methods Initializes the MainWindow
        /// </summary>
        #endregion
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.pnlWorkspace = new System.Windows.Forms.Panel();
            this.ntfABCVI = new System.Windows.Forms.NotifyIcon(this.components);
            this.mnuTray = new System.Windows.Forms.ContextMenu();
            this.mnuTray_About = new System.Windows.Forms.MenuItem();
            this.mnuTray_SeperatorAbout = new System.Windows.Forms.MenuItem();
            this.mnuTray_State = new System.Windows.Forms.MenuItem();
            this.mnuTray_SeparatorState = new System.Windows.Forms.MenuItem();
            this.mnuTray_Exit = new System.Windows.Forms.MenuItem();
            this.tActualState = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // pnlWorkspace
            // 
            resources.ApplyResources(this.pnlWorkspace, "pnlWorkspace");
            this.pnlWorkspace.Name = "pnlWorkspace";
            // 
            // ntfABCVI
            // 
            this.ntfABCVI.ContextMenu = this.mnuTray;
            resources.ApplyResources(this.ntfABCVI, "ntfABCVI");
            // 
            // mnuTray
            // 
            this.mnuTray.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuTray_About,
            this.mnuTray_SeperatorAbout,
            this.mnuTray_State,
            this.mnuTray_SeparatorState,
            this.mnuTray_Exit});
            // 
            // mnuTray_About
            // 
            this.mnuTray_About.Index = 0;
            resources.ApplyResources(this.mnuTray_About, "mnuTray_About");
            this.mnuTray_About.Click += new System.EventHandler(this.mnuTray_About_Click);
            // 
            // mnuTray_SeperatorAbout
            // 
            this.mnuTray_SeperatorAbout.Index = 1;
            resources.ApplyResources(this.mnuTray_SeperatorAbout, "mnuTray_SeperatorAbout");
            // 
            // mnuTray_State
            // 
            this.mnuTray_State.Index = 2;
            resources.ApplyResources(this.mnuTray_State, "mnuTray_State");
            this.mnuTray_State.Click += new System.EventHandler(this.mnuTray_State_Click);
            // 
            // mnuTray_SeparatorState
            // 
            this.mnuTray_SeparatorState.Index = 3;
            resources.ApplyResources(this.mnuTray_SeparatorState, "mnuTray_SeparatorState");
            // 
            // mnuTray_Exit
            // 
            this.mnuTray_Exit.Index = 4;
            resources.ApplyResources(this.mnuTray_Exit, "mnuTray_Exit");
            this.mnuTray_Exit.Click += new System.EventHandler(this.mnuTray_Exit_Click);
            // 
            // tActualState
            // 
            this.tActualState.Enabled = true;
            this.tActualState.Interval = 1000;
            this.tActualState.Tick += new System.EventHandler(this.tActualState_Tick);
            // 
            // frmMain
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnlWorkspace);
            this.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "frmMain";
            this.Activated += new System.EventHandler(this.frmMain_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);

        }
        #endregion 

        #region Events
        #region Documentation 
        /// <summary>
        /// Handles the Load event of the frmMain control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        #endregion
        private void frmMain_Load(object sender, System.EventArgs e)
	    {
		    try
		    {		     
			    // A timeout of 0 returns at once instead of waiting. False means another process
			    // owns the named mutex.
			    if (false == m_ApplicationMutex.WaitOne(0,true)) 
			    { 
				    System.Windows.Forms.MessageBox.Show("Any other W32CPU Application is already running!","Information",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Asterisk);
				    m_StartupTwice = true;
				    // Close inside Load ends this second instance after the message box is
				    // dismissed.
				    Close(); 	
			    }
			    else { 
				    m_StartupTwice = false;
				    this.Cursor = System.Windows.Forms.Cursors.AppStarting;
													
				    // CtlW32CPU instance 
				    // The tray dialogs and the timer use this reference. On the duplicate-instance
				    // path it stays null, so later ticks and menu handlers throw inside their try
				    // blocks and do nothing.
				    m_ctlW32CPU = new W32CPU.ctlW32416(0);

				    // docking controls
				    pnlWorkspace.Controls.Add(m_ctlW32CPU);
				
				    // initializing tray item
				    ntfABCVI.Visible = true;
				    ntfABCVI.Text = "Soft PLC S7";
			    }
		    }
		    catch (Exception ex ) 
		    {
			    // A failure while creating or docking the control is only reported, and the form
			    // stays up with m_ctlW32CPU possibly still null.
			    System.Windows.Forms.MessageBox.Show(ex.Message,"Exception", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		    }

		    finally
		    {
			    // Runs on every path, so the AppStarting cursor set above is always reset, even
			    // after Close.
			    this.Cursor = System.Windows.Forms.Cursors.Default;	
		    }
	    }

	    private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	    {
		    try
		    {		    
			    // e.Cancel is never set, so closing always goes ahead.
			    if(m_StartupTwice != true) 
				    this.Cursor = System.Windows.Forms.Cursors.WaitCursor;		
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }

	    private void frmMain_Activated(object sender, System.EventArgs e)
	    {
		    // Hides the form every time it would come to the front, so only the tray icon stays
		    // visible.
		    this.Hide();
		    ntfABCVI.Visible = true;
	    }

	    private void mnuTray_Exit_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		 
			    // The icon is hidden before Close so it does not stay behind in the tray after the
			    // program ends.
			    ntfABCVI.Visible = false;
			    Close(); 
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }

	    private void mnuTray_About_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		    
			    // The dialog gets the same controller reference. ShowDialog blocks this handler
			    // until the dialog is closed.
			    new frmAbout(m_ctlW32CPU).ShowDialog();
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }

	    private void mnuTray_State_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		    
			    new frmState(m_ctlW32CPU).ShowDialog(); 
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }

	    private void tActualState_Tick(object sender, System.EventArgs e)
	    {
		    try
		    {		
			    int tmpState = m_ctlW32CPU.getSystemState();
			    // Icon work runs only on a change. For example, RUN read on two ticks in a row
			    // loads run.ico once.
			    if(m_state != tmpState) 
			    {
				    // The current icon is kept so it can be freed after the switch replaces it.
				    Icon oldIcon = ntfABCVI.Icon;
				    switch (tmpState)
				    {
					    case (int)(SysState.INVALID):
					    case (int)(SysState.RESET):
					    case (int)(SysState.INITMEMORY):
					    case (int)(SysState.HALT):
					    case (int)(SysState.STOP):
					    case (int)(SysState.FAULT):
					    {											  
						    // Icons load from a relative file name, so they depend on the working
						    // directory. If the file is missing, the empty catch keeps the old
						    // icon.
						    try { ntfABCVI.Icon = new Icon("stop.ico"); } catch (System.Exception) { }
						    break;
					    }
					    // READ, RUN_E, STOP_E and SHUTDOWN keep the current icon, but m_state
					    // still takes the new value, so the icon stays until a later change.
					    case (int)(SysState.READ):
					    { 
						    break;
					    }
					    case (int)(SysState.STARTUP):
					    case (int)(SysState.POWERON):
					    {
						    try { ntfABCVI.Icon = new Icon("start.ico"); } catch (System.Exception) { }
						    break;
					    }
					    case (int)(SysState.RUN):
					    {
						    try { ntfABCVI.Icon = new Icon("run.ico"); } catch (System.Exception) { }
						    break;
					    }
					    case (int)(SysState.RUN_E):
					    {					
						    break;
					    }
					    case (int)(SysState.STOP_E):
					    {				
						    break;
					    }  
					    case (int)(SysState.SHUTDOWN):
					    { 					
						    break;
					    }  
				    }
                    // A replaced icon is shown no more: its handle is freed.
                    if (oldIcon != null && oldIcon != ntfABCVI.Icon) oldIcon.Dispose();
                    // Stored only after a successful read. If getSystemState throws, m_state keeps
                    // its old value and the next tick compares again.
                    m_state = tmpState;
			    }
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }
        #endregion 

        #endregion 
    }
}
