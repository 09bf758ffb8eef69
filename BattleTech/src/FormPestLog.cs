/*
 * Hosts one read-only, multiline text box that fills the control and is public as textBoxLog, so
 * other code writes the gameplay log into it directly. Word wrap is off and both scroll bars are
 * on, so long lines scroll sideways instead of wrapping. The constructor only builds the controls.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;			 	

namespace BattleTech {
	/// <summary>
	/// Panel de control de simple log de informacion de gameplay
	/// </summary>
	public class FormPestLog : System.Windows.Forms.UserControl {

		#region variables asociadas al apartado visual de la pestaña
		public System.Windows.Forms.TextBox textBoxLog;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region constructores
		public FormPestLog() : base()
		{	
			//inicializa el formulario
			InitializeComponent();
		}
		#endregion

		#region Codigo auto-generado
		/// <summary>
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Designer generated code
		private void InitializeComponent()
		{
			this.textBoxLog = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBoxLog
			// 
			this.textBoxLog.BackColor = System.Drawing.Color.White;
			this.textBoxLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxLog.Location = new System.Drawing.Point(0, 0);
			this.textBoxLog.Multiline = true;
			this.textBoxLog.Name = "textBoxLog";
			this.textBoxLog.ReadOnly = true;
			this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.textBoxLog.Size = new System.Drawing.Size(560, 602);
			this.textBoxLog.TabIndex = 5;
			this.textBoxLog.Text = "";
			this.textBoxLog.WordWrap = false;
			// 
			// FormPestLog
			// 
			this.Controls.Add(this.textBoxLog);
			this.Name = "FormPestLog";
			this.Size = new System.Drawing.Size(560, 602);
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
