using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Summary description for ControlReaccion.
	/// </summary>
	public class ControlReaccion : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.GroupBox groupReac;
		public System.Windows.Forms.ComboBox comboBoxReac;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// estado must not be null because it is read directly. No item is preselected.
		/// </summary>
		public ControlReaccion(EstadoMech estado)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Damos valor a los datos de reacción
			comboBoxReac.Items.Add("Permanecer Igual");
			// Torso turns are offered only when the mech is not on the ground, so the list has one
			// or three items, with "Permanecer Igual" always first.
			if(!estado.enSuelo)
			{
				comboBoxReac.Items.Add("Girar Torso a la Izquierda");
				comboBoxReac.Items.Add("Girar Torso a la Derecha");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupReac = new System.Windows.Forms.GroupBox();
			this.comboBoxReac = new System.Windows.Forms.ComboBox();
			this.groupReac.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupReac
			// 
			this.groupReac.Controls.Add(this.comboBoxReac);
			this.groupReac.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupReac.Location = new System.Drawing.Point(0, 0);
			this.groupReac.Name = "groupReac";
			this.groupReac.Size = new System.Drawing.Size(233, 65);
			this.groupReac.TabIndex = 4;
			this.groupReac.TabStop = false;
			this.groupReac.Text = "Fase de Reacción";
			// 
			// comboBoxReac
			// 
			this.comboBoxReac.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxReac.Location = new System.Drawing.Point(20, 24);
			this.comboBoxReac.Name = "comboBoxReac";
			this.comboBoxReac.Size = new System.Drawing.Size(192, 22);
			this.comboBoxReac.TabIndex = 8;
			// 
			// ControlReaccion
			// 
			this.Controls.Add(this.groupReac);
			this.Name = "ControlReaccion";
			this.Size = new System.Drawing.Size(233, 65);
			this.groupReac.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

	}
}
