/*
 * Shows the program's name and version in a small tool window with a single close button. The
 * constructor keeps the controller control it is given and then builds the labels and the button
 * in InitializeComponent. The button's Cancel result, together with the form's CancelButton, lets
 * a click or the Esc key close the dialog when it is shown modally.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


namespace W32416
{
    /// <summary>
    /// Dialog that shows the program's name and version.
    /// </summary>
    public class frmAbout : System.Windows.Forms.Form
    {
        #region Fields
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Button btnSchliessen;

	    private System.ComponentModel.IContainer components;

	    private W32CPU.ctlW32416 m_ctlW32CPU; 
        #endregion 

        #region Constructors/Destructor
        /// <summary>
        /// The control is shared with the main window, as in frmState.
        /// </summary>
        public frmAbout(W32CPU.ctlW32416 ctlW32CPU)
	    {
		    try
		    {		   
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
        /// The version text is built once, when the form is constructed, from
        /// Application.ProductVersion.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblName = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.btnSchliessen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(16, 16);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(264, 24);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Soft PLC S7 Control Center";
            // 
            // lblVersion
            // 
            this.lblVersion.Location = new System.Drawing.Point(16, 48);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(264, 24);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.Text = "Version " + Application.ProductVersion;
            // 
            // btnSchliessen
            // 
            this.btnSchliessen.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnSchliessen.Location = new System.Drawing.Point(152, 88);
            this.btnSchliessen.Name = "btnSchliessen";
            this.btnSchliessen.Size = new System.Drawing.Size(128, 23);
            this.btnSchliessen.TabIndex = 2;
            this.btnSchliessen.Text = "Schließen";
            // 
            // frmAbout
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnSchliessen;
            this.ClientSize = new System.Drawing.Size(296, 128);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.btnSchliessen);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.Text = "About - Soft PLC S7";
            this.ResumeLayout(false);

        }		
		#endregion 
    }
}
