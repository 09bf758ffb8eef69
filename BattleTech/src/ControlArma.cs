/*
 * Weapon panel with a weapon checkbox, ammunition, target-hex and target-type combos, and a hidden
 * checkBoxDobleCadencia, all exposed as public fields so owning code fills the items and reads the
 * choices. Every combo starts disabled. Checking the weapon enables them, and unchecking clears
 * and disables them again. A target text of "Ninguno" keeps the target-type combo disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleTech
{
	public class ControlArma : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.ComboBox comboBoxObjetivo;
		public System.Windows.Forms.CheckBox checkBoxArma;
		private System.Windows.Forms.GroupBox groupBoxArma;
		private System.Windows.Forms.Label label2;
		public System.Windows.Forms.ComboBox comboBoxMunicion;
		private System.Windows.Forms.Label label3;
		public System.Windows.Forms.ComboBox comboBoxTipoObjetivo;
		public System.Windows.Forms.CheckBox checkBoxDobleCadencia;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ControlArma()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBoxArma = new System.Windows.Forms.GroupBox();
			this.comboBoxMunicion = new System.Windows.Forms.ComboBox();
			this.checkBoxDobleCadencia = new System.Windows.Forms.CheckBox();
			this.comboBoxTipoObjetivo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.comboBoxObjetivo = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.checkBoxArma = new System.Windows.Forms.CheckBox();
			this.groupBoxArma.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxArma
			// 
			this.groupBoxArma.Controls.Add(this.comboBoxMunicion);
			this.groupBoxArma.Controls.Add(this.checkBoxDobleCadencia);
			this.groupBoxArma.Controls.Add(this.comboBoxTipoObjetivo);
			this.groupBoxArma.Controls.Add(this.label3);
			this.groupBoxArma.Controls.Add(this.label2);
			this.groupBoxArma.Controls.Add(this.comboBoxObjetivo);
			this.groupBoxArma.Controls.Add(this.label1);
			this.groupBoxArma.Controls.Add(this.checkBoxArma);
			this.groupBoxArma.Location = new System.Drawing.Point(0, 0);
			this.groupBoxArma.Name = "groupBoxArma";
			this.groupBoxArma.Size = new System.Drawing.Size(201, 119);
			this.groupBoxArma.TabIndex = 0;
			this.groupBoxArma.TabStop = false;
			// 
			// comboBoxMunicion
			// 
			this.comboBoxMunicion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMunicion.Enabled = false;
			this.comboBoxMunicion.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxMunicion.ItemHeight = 14;
			this.comboBoxMunicion.Location = new System.Drawing.Point(78, 36);
			this.comboBoxMunicion.Name = "comboBoxMunicion";
			this.comboBoxMunicion.Size = new System.Drawing.Size(117, 22);
			this.comboBoxMunicion.TabIndex = 17;
			// 
			// checkBoxDobleCadencia
			// 
			this.checkBoxDobleCadencia.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkBoxDobleCadencia.Location = new System.Drawing.Point(128, 10);
			this.checkBoxDobleCadencia.Name = "checkBoxDobleCadencia";
			this.checkBoxDobleCadencia.Size = new System.Drawing.Size(71, 27);
			this.checkBoxDobleCadencia.TabIndex = 20;
			this.checkBoxDobleCadencia.Text = "Doble Cadencia";
			this.checkBoxDobleCadencia.Visible = false;
			// 
			// comboBoxTipoObjetivo
			// 
			this.comboBoxTipoObjetivo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTipoObjetivo.Enabled = false;
			this.comboBoxTipoObjetivo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxTipoObjetivo.ItemHeight = 14;
			this.comboBoxTipoObjetivo.Location = new System.Drawing.Point(78, 89);
			this.comboBoxTipoObjetivo.Name = "comboBoxTipoObjetivo";
			this.comboBoxTipoObjetivo.Size = new System.Drawing.Size(117, 22);
			this.comboBoxTipoObjetivo.TabIndex = 19;
			// 
			// label3
			// 
			this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label3.Location = new System.Drawing.Point(8, 93);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(74, 16);
			this.label3.TabIndex = 18;
			this.label3.Text = "Tipo Objetivo:";
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 40);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(65, 16);
			this.label2.TabIndex = 16;
			this.label2.Text = "Municion:";
			// 
			// comboBoxObjetivo
			// 
			this.comboBoxObjetivo.Enabled = false;
			this.comboBoxObjetivo.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comboBoxObjetivo.ItemHeight = 14;
			this.comboBoxObjetivo.Location = new System.Drawing.Point(78, 63);
			this.comboBoxObjetivo.Name = "comboBoxObjetivo";
			this.comboBoxObjetivo.Size = new System.Drawing.Size(117, 22);
			this.comboBoxObjetivo.TabIndex = 14;
			this.comboBoxObjetivo.TextChanged += new System.EventHandler(this.comboBoxObjetivo_TextChanged);
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 66);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(77, 16);
			this.label1.TabIndex = 15;
			this.label1.Text = "Hex Objetivo:";
			// 
			// checkBoxArma
			// 
			this.checkBoxArma.Location = new System.Drawing.Point(6, 13);
			this.checkBoxArma.Name = "checkBoxArma";
			this.checkBoxArma.Size = new System.Drawing.Size(187, 18);
			this.checkBoxArma.TabIndex = 13;
			this.checkBoxArma.Text = "NombreArma";
			this.checkBoxArma.CheckedChanged += new System.EventHandler(this.checkBoxArma_CheckedChanged);
			// 
			// ControlArma
			// 
			this.Controls.Add(this.groupBoxArma);
			this.Name = "ControlArma";
			this.Size = new System.Drawing.Size(201, 122);
			this.groupBoxArma.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void checkBoxArma_CheckedChanged(object sender, System.EventArgs e)
		{
			//No bloquear el combo 'objetivo' si es un Anti-misil (un arma de puntos)
			string comparativa = "";
			// comparativa is the first 20 characters of the checkbox text, which is exactly the
			// length of "Sistema Anti-misiles". Any shorter text leaves comparativa empty, so it
			// can never match.
			if (this.checkBoxArma.Text.Length >= 20)
				comparativa = this.checkBoxArma.Text.Substring(0, 20);
			if (this.checkBoxArma.Checked)
			{
				// Weapons whose label starts with "Sistema Anti-misiles" never get their target
				// combos enabled or cleared by this handler.
				if (comparativa != "Sistema Anti-misiles")
				{
					//activamos los combos de hex y tipo objetivo
					this.comboBoxObjetivo.Enabled = true;	
					this.comboBoxTipoObjetivo.Enabled = true;	
				}
				//activamos el combo de munición
				if (this.comboBoxMunicion.Items.Count > 0)
					this.comboBoxMunicion.Enabled = true;	
				//activamos el combo btn doble cadencia
				this.checkBoxDobleCadencia.Enabled = true;				
			}
			else
			{
				// Skipping this block for "Sistema Anti-misiles" leaves its target combos exactly
				// as they were.
				if (comparativa != "Sistema Anti-misiles")
				{
					//vaciamos y desactivamos los combos de hex y tipo objetivo
					this.comboBoxObjetivo.Text = "";
					this.comboBoxObjetivo.Enabled = false;
					// This has to come after the text reset. Clearing comboBoxObjetivo raises
					// TextChanged, and because "" is not "Ninguno" that re-enables
					// comboBoxTipoObjetivo.
					this.comboBoxTipoObjetivo.Enabled = false;
				}
				//desactivamos el combo de munición
				this.comboBoxMunicion.SelectedItem = null;	
				// The target-type selection is cleared for every weapon, including "Sistema
				// Anti-misiles".
				this.comboBoxTipoObjetivo.SelectedItem = null;	
				this.comboBoxMunicion.Enabled = false;
				//desactivamos el combo btn doble cadencia
				this.checkBoxDobleCadencia.Enabled = false;							
			}
		}

		private void comboBoxObjetivo_TextChanged(object sender, System.EventArgs e)
		{
			// The match is exact and case-sensitive. Any other text, including the empty string,
			// enables comboBoxTipoObjetivo.
			if (this.comboBoxObjetivo.Text == "Ninguno")
				this.comboBoxTipoObjetivo.Enabled = false;
			else
				this.comboBoxTipoObjetivo.Enabled = true;

		}

	}
}
