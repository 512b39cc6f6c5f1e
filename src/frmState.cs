/*
 * Shows the controller's operating state in a dialog and offers buttons to change it. The caller
 * passes in the controller. Load reads the state once, and a one-second timer reads it again,
 * enabling only the buttons that fit the current state. The buttons request a new state through
 * setSystemState, and the result shows up on the next read. All four state buttons start disabled
 * until that first read.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using System.Threading;

using W32416.Resource;


namespace W32416
{
    public class frmState : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.Panel pnlStatusBar;
        private System.Windows.Forms.Panel pnlWorkspace;
        private System.Windows.Forms.Panel pnlState;
        private System.Windows.Forms.GroupBox gbActualState;
        private System.Windows.Forms.Label lblActualState;
        private System.Windows.Forms.TextBox tbState;
        private System.Windows.Forms.Button btnNeustart;
        private System.Windows.Forms.Button btnKaltstart;
        private System.Windows.Forms.GroupBox gbChangeState;
        private System.Windows.Forms.Button btnWiederanlauf;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnSchliessen;
        private System.Windows.Forms.GroupBox gbStatusBar;
        private System.Windows.Forms.Timer tActualState;

	    private System.ComponentModel.IContainer components;

	    /// <summary>
	    /// Shared with the caller and not added to components, so disposing this dialog leaves the
	    /// controller alone.
	    /// </summary>
	    private W32CPU.ctlW32416 m_ctlW32CPU; 
        #endregion 

        #region Constructors/Destructor
        public frmState(W32CPU.ctlW32416 ctlW32CPU)
	    {
		    try
		    {		   
			    // A null controller is accepted here. Every later call on it then throws and is
			    // caught by the handlers.
			    m_ctlW32CPU		= ctlW32CPU;		 
		
			    InitializeComponent();		
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }
	
	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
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
        /// Schließen has DialogResult Cancel and is also the CancelButton, so a click or Esc ends
        /// ShowDialog without a click handler. The timer belongs to components and is disposed with
        /// the dialog, which ends the polling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlStatusBar = new System.Windows.Forms.Panel();
            this.gbStatusBar = new System.Windows.Forms.GroupBox();
            this.btnSchliessen = new System.Windows.Forms.Button();
            this.pnlWorkspace = new System.Windows.Forms.Panel();
            this.pnlState = new System.Windows.Forms.Panel();
            this.gbChangeState = new System.Windows.Forms.GroupBox();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnWiederanlauf = new System.Windows.Forms.Button();
            this.btnNeustart = new System.Windows.Forms.Button();
            this.btnKaltstart = new System.Windows.Forms.Button();
            this.gbActualState = new System.Windows.Forms.GroupBox();
            this.tbState = new System.Windows.Forms.TextBox();
            this.lblActualState = new System.Windows.Forms.Label();
            this.tActualState = new System.Windows.Forms.Timer(this.components);
            this.pnlStatusBar.SuspendLayout();
            this.gbStatusBar.SuspendLayout();
            this.pnlWorkspace.SuspendLayout();
            this.pnlState.SuspendLayout();
            this.gbChangeState.SuspendLayout();
            this.gbActualState.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlStatusBar
            // 
            this.pnlStatusBar.Controls.Add(this.gbStatusBar);
            this.pnlStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlStatusBar.Location = new System.Drawing.Point(0, 186);
            this.pnlStatusBar.Name = "pnlStatusBar";
            this.pnlStatusBar.Size = new System.Drawing.Size(434, 64);
            this.pnlStatusBar.TabIndex = 0;
            // 
            // gbStatusBar
            // 
            this.gbStatusBar.Controls.Add(this.btnSchliessen);
            this.gbStatusBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbStatusBar.Location = new System.Drawing.Point(0, 0);
            this.gbStatusBar.Name = "gbStatusBar";
            this.gbStatusBar.Size = new System.Drawing.Size(434, 64);
            this.gbStatusBar.TabIndex = 8;
            this.gbStatusBar.TabStop = false;
            // 
            // btnSchliessen
            // 
            this.btnSchliessen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSchliessen.Location = new System.Drawing.Point(288, 24);
            this.btnSchliessen.Name = "btnSchliessen";
            this.btnSchliessen.Size = new System.Drawing.Size(128, 23);
            this.btnSchliessen.TabIndex = 6;
            this.btnSchliessen.Text = "Schließen";
            // 
            // pnlWorkspace
            // 
            this.pnlWorkspace.Controls.Add(this.pnlState);
            this.pnlWorkspace.Controls.Add(this.pnlStatusBar);
            this.pnlWorkspace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlWorkspace.Location = new System.Drawing.Point(0, 0);
            this.pnlWorkspace.Name = "pnlWorkspace";
            this.pnlWorkspace.Size = new System.Drawing.Size(434, 250);
            this.pnlWorkspace.TabIndex = 0;
            // 
            // pnlState
            // 
            this.pnlState.Controls.Add(this.gbChangeState);
            this.pnlState.Controls.Add(this.gbActualState);
            this.pnlState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlState.Location = new System.Drawing.Point(0, 0);
            this.pnlState.Name = "pnlState";
            this.pnlState.Size = new System.Drawing.Size(434, 186);
            this.pnlState.TabIndex = 2;
            // 
            // gbChangeState
            // 
            this.gbChangeState.Controls.Add(this.btnStop);
            this.gbChangeState.Controls.Add(this.btnWiederanlauf);
            this.gbChangeState.Controls.Add(this.btnNeustart);
            this.gbChangeState.Controls.Add(this.btnKaltstart);
            this.gbChangeState.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbChangeState.Location = new System.Drawing.Point(272, 0);
            this.gbChangeState.Name = "gbChangeState";
            this.gbChangeState.Size = new System.Drawing.Size(162, 186);
            this.gbChangeState.TabIndex = 1;
            this.gbChangeState.TabStop = false;
            // 
            // btnStop
            // 
            this.btnStop.Enabled = false;
            this.btnStop.Location = new System.Drawing.Point(16, 136);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(128, 23);
            this.btnStop.TabIndex = 4;
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnWiederanlauf
            // 
            this.btnWiederanlauf.Enabled = false;
            this.btnWiederanlauf.Location = new System.Drawing.Point(16, 96);
            this.btnWiederanlauf.Name = "btnWiederanlauf";
            this.btnWiederanlauf.Size = new System.Drawing.Size(128, 23);
            this.btnWiederanlauf.TabIndex = 3;
            this.btnWiederanlauf.Text = "Wiederanlauf";
            this.btnWiederanlauf.Click += new System.EventHandler(this.btnWiederanlauf_Click);
            // 
            // btnNeustart
            // 
            this.btnNeustart.Enabled = false;
            this.btnNeustart.Location = new System.Drawing.Point(16, 32);
            this.btnNeustart.Name = "btnNeustart";
            this.btnNeustart.Size = new System.Drawing.Size(128, 23);
            this.btnNeustart.TabIndex = 1;
            this.btnNeustart.Text = "Neustart (Warmstart)";
            this.btnNeustart.Click += new System.EventHandler(this.btnNeustart_Click);
            // 
            // btnKaltstart
            // 
            this.btnKaltstart.Enabled = false;
            this.btnKaltstart.Location = new System.Drawing.Point(16, 64);
            this.btnKaltstart.Name = "btnKaltstart";
            this.btnKaltstart.Size = new System.Drawing.Size(128, 23);
            this.btnKaltstart.TabIndex = 2;
            this.btnKaltstart.Text = "Kaltstart";
            this.btnKaltstart.Click += new System.EventHandler(this.btnKaltstart_Click);
            // 
            // gbActualState
            // 
            this.gbActualState.Controls.Add(this.tbState);
            this.gbActualState.Controls.Add(this.lblActualState);
            this.gbActualState.Dock = System.Windows.Forms.DockStyle.Left;
            this.gbActualState.Location = new System.Drawing.Point(0, 0);
            this.gbActualState.Name = "gbActualState";
            this.gbActualState.Size = new System.Drawing.Size(272, 186);
            this.gbActualState.TabIndex = 0;
            this.gbActualState.TabStop = false;
            // 
            // tbState
            // 
            this.tbState.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tbState.Location = new System.Drawing.Point(168, 32);
            this.tbState.Name = "tbState";
            this.tbState.ReadOnly = true;
            this.tbState.Size = new System.Drawing.Size(80, 13);
            this.tbState.TabIndex = 1;
            // 
            // lblActualState
            // 
            this.lblActualState.Location = new System.Drawing.Point(16, 32);
            this.lblActualState.Name = "lblActualState";
            this.lblActualState.Size = new System.Drawing.Size(144, 24);
            this.lblActualState.TabIndex = 0;
            this.lblActualState.Text = "Aktueller Betriebszustand:";
            // 
            // tActualState
            // 
            this.tActualState.Enabled = true;
            this.tActualState.Interval = 1000;
            this.tActualState.Tick += new System.EventHandler(this.tActualState_Tick);
            // 
            // frmState
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnSchliessen;
            this.ClientSize = new System.Drawing.Size(434, 250);
            this.Controls.Add(this.pnlWorkspace);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmState";
            this.ShowInTaskbar = false;
            this.Text = "State - Soft PLC S7";
            this.Load += new System.EventHandler(this.frmState_Load);
            this.pnlStatusBar.ResumeLayout(false);
            this.gbStatusBar.ResumeLayout(false);
            this.pnlWorkspace.ResumeLayout(false);
            this.pnlState.ResumeLayout(false);
            this.gbChangeState.ResumeLayout(false);
            this.gbActualState.ResumeLayout(false);
            this.gbActualState.PerformLayout();
            this.ResumeLayout(false);

        }		
		#endregion 
	
		#region Events
        private void frmState_Load(object sender, System.EventArgs e)
	    {
		    try
		    {		    		
			    // Called directly so the text and buttons are set before the first timer tick,
			    // which comes a second later.
			    tActualState_Tick(null,null);
		    }
		    catch(Exception) 
		    {}
		    finally
		    {
		    }
	    }

	    private void btnNeustart_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		    
			    // Neustart and Wiederanlauf both request STARTUP. Only Kaltstart requests POWERON.
			    m_ctlW32CPU.setSystemState((int)SysState.STARTUP); 
		    }
		    catch(Exception ex) 
		    {
			    System.Windows.Forms.MessageBox.Show(ex.Message,"Exception", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		    }
		    finally
		    {
		    }
	    }

	    private void btnKaltstart_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		    
			    m_ctlW32CPU.setSystemState((int)SysState.POWERON); 
		    }
		    catch(Exception ex) 
		    {
			    System.Windows.Forms.MessageBox.Show(ex.Message,"Exception", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		    }
		    finally
		    {
		    }	
	    }

	    private void btnWiederanlauf_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		    
			    m_ctlW32CPU.setSystemState((int)SysState.STARTUP); 
		    }
		    catch(Exception ex) 
		    {
			    System.Windows.Forms.MessageBox.Show(ex.Message,"Exception", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		    }
		    finally
		    {
		    }
	    }

	    private void btnStop_Click(object sender, System.EventArgs e)
	    {
		    try
		    {		   
			    // Requests HALT, which the next tick shows as the text STOP with both start
			    // buttons enabled.
			    m_ctlW32CPU.setSystemState((int)SysState.HALT);  
		    }
		    catch(Exception ex) 
		    {
			    System.Windows.Forms.MessageBox.Show(ex.Message,"Exception", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		    }
		    finally
		    {
		    }
	    }

    	
	    /// <summary>
	    /// Sets the buttons and the text from the controller state. READ, RUN_E, STOP_E, SHUTDOWN
	    /// and any unlisted value leave the buttons and text as they were. A failed read disables the
	    /// buttons and shows the error as the text.
	    /// </summary>
	    private void tActualState_Tick(object sender, System.EventArgs e)
	    {
		    try
		    {		
			    // HALT and its group show the text STOP and offer the two start buttons. STOP
			    // shows HALT and offers only Stop. FAULT also offers only Stop.
			    switch (m_ctlW32CPU.getSystemState())
			    {
                    case (int)(SysState.INVALID):
                    case (int)(SysState.RESET):
                    case (int)(SysState.INITMEMORY):
                    case (int)(SysState.HALT):
				    {
					    btnKaltstart.Enabled = true;
					    btnNeustart.Enabled  = true;
					    btnStop.Enabled		= false;		
					    // In these four states Stop is disabled, so only a start request can be
					    // made.
					    tbState.Text		= "STOP";
					    break;
				    }
                    case (int)(SysState.READ):
				    { 
					    break;
				    }
                    case (int)(SysState.POWERON):
                    case (int)(SysState.STARTUP):
				    {
					    btnKaltstart.Enabled= false;
					    btnNeustart.Enabled	= false;
					    btnStop.Enabled		= false;
					    // While starting, every button is disabled until the controller reports
					    // another state.
					    tbState.Text		= "START";
                        break;
                    }
                    case (int)(SysState.RUN):
				    {
					    btnKaltstart.Enabled= false;
					    btnNeustart.Enabled	= false;
					    btnStop.Enabled		= true;
					    tbState.Text		= "RUN";
                        break;
                    }
                    case (int)(SysState.RUN_E):
				    {					
					    break;
				    }
                    case (int)(SysState.STOP):
				    {
					    btnKaltstart.Enabled= false;
					    btnNeustart.Enabled	= false;
					    btnStop.Enabled		= true;
					    tbState.Text		= "HALT"; 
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
                    case (int)(SysState.FAULT):
				    {
					    btnKaltstart.Enabled= false;
					    btnNeustart.Enabled	= false;
					    btnStop.Enabled		= true;
					    tbState.Text		= "FAULT";
					    break;	
				    } 
			    }
		    }
		    catch(Exception ex) 
		    {
			    // The state could not be read: no button is offered and the error stands in its place.
			    btnKaltstart.Enabled= false;
			    btnNeustart.Enabled	= false;
			    btnStop.Enabled		= false;
			    tbState.Text		= ex.Message;
		    }
		    finally
		    {
		    }
	    }
        #endregion 
    }
}
