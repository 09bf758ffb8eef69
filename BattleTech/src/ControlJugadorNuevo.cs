/*
 * Holds one player's settings for a new game: a mech file path, a colour shown as the background
 * of a label, and, optionally, a program that plays automatically. The constructor numbers the
 * player, picks a starting colour and sets up both file dialogs. The click handlers copy a chosen
 * path into the matching text box, and a double click on the colour label replaces its colour. The
 * program box is enabled only while the automatic check box is ticked. The text boxes, the colour
 * label and the check box are public so that the owning form can read them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Datos de un jugador en el formulario de juego nuevo: fichero del mech, color y jugador automático
	/// </summary>
	public class ControlJugadorNuevo : System.Windows.Forms.UserControl
	{
		public System.Windows.Forms.TextBox textBoxNombre;
		public System.Windows.Forms.Label labelColor;
		public System.Windows.Forms.CheckBox checkBoxAutomatico;
		public System.Windows.Forms.TextBox textBoxAutomatico;
		private System.Windows.Forms.Label labelJugador;
		private System.Windows.Forms.Button buttonExaminar;
		private System.Windows.Forms.Button buttonExaminarAutomatico;
		private System.Windows.Forms.GroupBox groupBoxAutomatico;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog2;
		private System.Windows.Forms.ColorDialog colorDialog1;
		/// <summary>
		/// Starting colours are used in turn, so player 7 gets index 7 % 6 = 1, which is Red.
		/// </summary>
		static private Color[] coloresIniciales = {Color.Blue, Color.Red, Color.Green, Color.Orange, Color.Purple, Color.Brown};

		public ControlJugadorNuevo(int jugador)
		{
			InitializeComponent();

			this.labelJugador.Text = "Jugador " + jugador.ToString();
			// The modulo keeps every non-negative player number inside the six colours, so more
			// than six players reuse colours from the start.
			this.labelColor.BackColor = coloresIniciales[jugador % coloresIniciales.Length];

			this.openFileDialog1.Title="Indique el fichero del Mech";
			this.openFileDialog1.Filter="Archivos de Drawing Board (*.dbm)|*.dbm|Todos los archivos (*.*)|*.*";
			// With RestoreDirectory false, choosing a file can leave the process's current
			// directory set to that file's folder.
			this.openFileDialog1.RestoreDirectory=false;

			this.openFileDialog2.Title="Indique el fichero ejecutable que controlará al Mech";
			this.openFileDialog2.Filter="Archivos exe (*.exe)|*.exe|Archivos bat (*.bat)|*.bat|Todos los archivos (*.*)|*.*";
			this.openFileDialog2.RestoreDirectory=false;
		}

		#region Código generado por el Diseñador de Windows Forms
		private void InitializeComponent()
		{
			this.labelJugador = new System.Windows.Forms.Label();
			this.textBoxNombre = new System.Windows.Forms.TextBox();
			this.buttonExaminar = new System.Windows.Forms.Button();
			this.labelColor = new System.Windows.Forms.Label();
			this.checkBoxAutomatico = new System.Windows.Forms.CheckBox();
			this.groupBoxAutomatico = new System.Windows.Forms.GroupBox();
			this.textBoxAutomatico = new System.Windows.Forms.TextBox();
			this.buttonExaminarAutomatico = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBoxAutomatico.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelJugador
			// 
			this.labelJugador.Location = new System.Drawing.Point(0, 4);
			this.labelJugador.Name = "labelJugador";
			this.labelJugador.Size = new System.Drawing.Size(70, 20);
			// 
			// textBoxNombre
			// 
			this.textBoxNombre.Location = new System.Drawing.Point(72, 2);
			this.textBoxNombre.Name = "textBoxNombre";
			this.textBoxNombre.Size = new System.Drawing.Size(160, 20);
			// 
			// buttonExaminar
			// 
			this.buttonExaminar.Location = new System.Drawing.Point(238, 1);
			this.buttonExaminar.Name = "buttonExaminar";
			this.buttonExaminar.Size = new System.Drawing.Size(70, 23);
			this.buttonExaminar.Text = "Examinar";
			this.buttonExaminar.Click += new System.EventHandler(this.buttonExaminar_Click);
			// 
			// labelColor
			// 
			this.labelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelColor.Location = new System.Drawing.Point(0, 30);
			this.labelColor.Name = "labelColor";
			this.labelColor.Size = new System.Drawing.Size(24, 23);
			this.labelColor.DoubleClick += new System.EventHandler(this.labelColor_DoubleClick);
			// 
			// checkBoxAutomatico
			// 
			this.checkBoxAutomatico.Location = new System.Drawing.Point(72, 30);
			this.checkBoxAutomatico.Name = "checkBoxAutomatico";
			this.checkBoxAutomatico.Size = new System.Drawing.Size(160, 24);
			this.checkBoxAutomatico.Text = "Jugador Automatico";
			this.checkBoxAutomatico.CheckedChanged += new System.EventHandler(this.checkBoxAutomatico_CheckedChanged);
			// 
			// groupBoxAutomatico
			// 
			this.groupBoxAutomatico.Controls.Add(this.textBoxAutomatico);
			this.groupBoxAutomatico.Controls.Add(this.buttonExaminarAutomatico);
			this.groupBoxAutomatico.Enabled = false;
			this.groupBoxAutomatico.Location = new System.Drawing.Point(0, 56);
			this.groupBoxAutomatico.Name = "groupBoxAutomatico";
			this.groupBoxAutomatico.Size = new System.Drawing.Size(314, 50);
			this.groupBoxAutomatico.Text = "Programa del jugador";
			// 
			// textBoxAutomatico
			// 
			this.textBoxAutomatico.Location = new System.Drawing.Point(8, 20);
			this.textBoxAutomatico.Name = "textBoxAutomatico";
			this.textBoxAutomatico.Size = new System.Drawing.Size(224, 20);
			// 
			// buttonExaminarAutomatico
			// 
			this.buttonExaminarAutomatico.Location = new System.Drawing.Point(238, 18);
			this.buttonExaminarAutomatico.Name = "buttonExaminarAutomatico";
			this.buttonExaminarAutomatico.Size = new System.Drawing.Size(70, 23);
			this.buttonExaminarAutomatico.Text = "Examinar";
			this.buttonExaminarAutomatico.Click += new System.EventHandler(this.buttonExaminarAutomatico_Click);
			// 
			// ControlJugadorNuevo
			// 
			this.Controls.Add(this.labelJugador);
			this.Controls.Add(this.textBoxNombre);
			this.Controls.Add(this.buttonExaminar);
			this.Controls.Add(this.labelColor);
			this.Controls.Add(this.checkBoxAutomatico);
			this.Controls.Add(this.groupBoxAutomatico);
			this.Name = "ControlJugadorNuevo";
			this.Size = new System.Drawing.Size(318, 110);
			this.groupBoxAutomatico.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void buttonExaminar_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog1.ShowDialog()==DialogResult.OK) /*Si el usuario selecciono el fichero*/
				this.textBoxNombre.Text=this.openFileDialog1.FileName;	   //Rellena el campo del texBox con el path del Mech
		}

		private void labelColor_DoubleClick(object sender, System.EventArgs e)
		{
			// The current colour is passed in as the starting choice, so the label's colour is
			// returned as it was if the dialog gives it back unchanged.
			this.labelColor.BackColor=FormClienteNuevo.leerColor(this.colorDialog1, this.labelColor.BackColor);
		}

		private void checkBoxAutomatico_CheckedChanged(object sender, System.EventArgs e)
		{
			// InitializeComponent starts the group disabled, so it matches the check box's initial
			// unchecked state.
			this.groupBoxAutomatico.Enabled=checkBoxAutomatico.Checked;
		}

		private void buttonExaminarAutomatico_Click(object sender, System.EventArgs e)
		{
			if (this.openFileDialog2.ShowDialog()==DialogResult.OK) /*Si el usuario selecciono el fichero*/
				this.textBoxAutomatico.Text=this.openFileDialog2.FileName;	   //Rellena el campo del texBox con el path del archivo
		}
		#endregion
	}
}
