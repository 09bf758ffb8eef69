/*
 * A single route step row: its ordinal number, a direction combo, a small label and a text box for
 * the step value. ControlMovimiento creates, positions and fills these rows and changes the label
 * and text box through the public fields.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Summary description for ControlPaso.
	/// </summary>
	public class ControlPaso : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.TextBox textBoxPaso;
		public System.Windows.Forms.ComboBox comboBoxPaso;
		private System.Windows.Forms.Label labelNumPaso;
		/// <summary>
		/// Public because ControlMovimiento switches its text between "X" and "Lado".
		/// </summary>
		public System.Windows.Forms.Label labelPaso;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ControlPaso(int numPaso)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Shows the step number as an ordinal, so numPaso 3 displays "3º".
			labelNumPaso.Text=Convert.ToString(numPaso)+"º";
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
			this.textBoxPaso = new System.Windows.Forms.TextBox();
			this.comboBoxPaso = new System.Windows.Forms.ComboBox();
			this.labelNumPaso = new System.Windows.Forms.Label();
			this.labelPaso = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// textBoxPaso
			// 
			this.textBoxPaso.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.textBoxPaso.Location = new System.Drawing.Point(161, 4);
			this.textBoxPaso.Name = "textBoxPaso";
			this.textBoxPaso.Size = new System.Drawing.Size(29, 20);
			this.textBoxPaso.TabIndex = 41;
			this.textBoxPaso.Text = "";
			this.textBoxPaso.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// comboBoxPaso
			// 
			this.comboBoxPaso.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPaso.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxPaso.ItemHeight = 14;
			this.comboBoxPaso.Location = new System.Drawing.Point(27, 3);
			this.comboBoxPaso.Name = "comboBoxPaso";
			this.comboBoxPaso.Size = new System.Drawing.Size(97, 22);
			this.comboBoxPaso.TabIndex = 40;
			// 
			// labelNumPaso
			// 
			this.labelNumPaso.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelNumPaso.Location = new System.Drawing.Point(3, 5);
			this.labelNumPaso.Name = "labelNumPaso";
			this.labelNumPaso.Size = new System.Drawing.Size(21, 15);
			this.labelNumPaso.TabIndex = 39;
			this.labelNumPaso.Text = "1º";
			this.labelNumPaso.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// labelPaso
			// 
			this.labelPaso.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.labelPaso.Location = new System.Drawing.Point(124, 7);
			this.labelPaso.Name = "labelPaso";
			this.labelPaso.Size = new System.Drawing.Size(36, 15);
			this.labelPaso.TabIndex = 42;
			this.labelPaso.Text = "X";
			this.labelPaso.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ControlPaso
			// 
			this.Controls.Add(this.textBoxPaso);
			this.Controls.Add(this.comboBoxPaso);
			this.Controls.Add(this.labelNumPaso);
			this.Controls.Add(this.labelPaso);
			this.Name = "ControlPaso";
			this.Size = new System.Drawing.Size(195, 29);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
