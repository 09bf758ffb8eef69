/*
 * Shows a checkbox labelled NombreArma and two combos for the target hex and the target type. Both
 * combos start disabled and follow the checkbox through checkBoxArma_CheckedChanged. All three are
 * public, so their values can be read from outside.
 */
namespace BattleTech
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;

	public class ControlFisico : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupBoxFisico;
		public System.Windows.Forms.ComboBox comboBoxObjetivo;
		public System.Windows.Forms.CheckBox checkBoxArma;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.ComboBox comboBoxTipoObjetivo;
		private System.Windows.Forms.Label label3;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ControlFisico()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if( components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		} // Dispose



		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxFisico = new System.Windows.Forms.GroupBox();
			this.comboBoxObjetivo = new System.Windows.Forms.ComboBox();
			this.checkBoxArma = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxTipoObjetivo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBoxFisico.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxFisico
			// 
			this.groupBoxFisico.Controls.Add(this.comboBoxTipoObjetivo);
			this.groupBoxFisico.Controls.Add(this.label3);
			this.groupBoxFisico.Controls.Add(this.comboBoxObjetivo);
			this.groupBoxFisico.Controls.Add(this.checkBoxArma);
			this.groupBoxFisico.Controls.Add(this.label2);
			this.groupBoxFisico.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxFisico.Location = new System.Drawing.Point(0, 0);
			this.groupBoxFisico.Name = "groupBoxFisico";
			this.groupBoxFisico.Size = new System.Drawing.Size(201, 96);
			this.groupBoxFisico.TabIndex = 0;
			this.groupBoxFisico.TabStop = false;
			// 
			// comboBoxObjetivo
			// 
			this.comboBoxObjetivo.Enabled = false;
			this.comboBoxObjetivo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxObjetivo.ItemHeight = 14;
			this.comboBoxObjetivo.Location = new System.Drawing.Point(79, 38);
			this.comboBoxObjetivo.Name = "comboBoxObjetivo";
			this.comboBoxObjetivo.Size = new System.Drawing.Size(117, 22);
			this.comboBoxObjetivo.TabIndex = 17;
			// 
			// checkBoxArma
			// 
			this.checkBoxArma.Location = new System.Drawing.Point(6, 12);
			this.checkBoxArma.Name = "checkBoxArma";
			this.checkBoxArma.Size = new System.Drawing.Size(122, 18);
			this.checkBoxArma.TabIndex = 16;
			this.checkBoxArma.Text = "NombreArma";
			this.checkBoxArma.CheckedChanged += new System.EventHandler(this.checkBoxArma_CheckedChanged);
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(9, 42);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(77, 16);
			this.label2.TabIndex = 16;
			this.label2.Text = "Hex Objetivo:";
			// 
			// comboBoxTipoObjetivo
			// 
			this.comboBoxTipoObjetivo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTipoObjetivo.Enabled = false;
			this.comboBoxTipoObjetivo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxTipoObjetivo.ItemHeight = 14;
			this.comboBoxTipoObjetivo.Location = new System.Drawing.Point(79, 64);
			this.comboBoxTipoObjetivo.Name = "comboBoxTipoObjetivo";
			this.comboBoxTipoObjetivo.Size = new System.Drawing.Size(117, 22);
			this.comboBoxTipoObjetivo.TabIndex = 21;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(9, 68);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(74, 16);
			this.label3.TabIndex = 20;
			this.label3.Text = "Tipo Objetivo:";
			// 
			// ControlFisico
			// 
			this.Controls.Add(this.groupBoxFisico);
			this.Name = "ControlFisico";
			this.Size = new System.Drawing.Size(201, 96);
			this.groupBoxFisico.ResumeLayout(false);
			this.ResumeLayout(false);

		} // InitializeComponent
		#endregion Component Designer generated code

		/// <summary>
		/// Keeps both combos enabled exactly while checkBoxArma is checked. The target-type combo
		/// is a DropDownList, while the hex combo also accepts typed text.
		/// </summary>
		private void checkBoxArma_CheckedChanged ( object sender, System.EventArgs e )
		{
			if ( checkBoxArma.Checked )
			{
				comboBoxObjetivo.Enabled = true;
				comboBoxTipoObjetivo.Enabled = true;
			} else
			{
				comboBoxObjetivo.Enabled = false;
				comboBoxTipoObjetivo.Enabled = false;
			}
		} // checkBoxArma_CheckedChanged
	} // ControlFisico
} // namespace BattleTech
