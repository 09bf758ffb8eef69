/*
 * Builds the end-of-turn panel for one mech from its EstadoMech: radiator shutdown and restart
 * choices, a list of ammunition bins that can be ejected, and an option to drop the club. The
 * EstadoMech constructor calls InitializeComponent first, so every designer control exists before
 * it enables panels, fills the two count combos and adds one CheckBox per eligible ammo bin to
 * panelMunicion. The three CheckedChanged handlers then enable each sub-panel only while its
 * checkbox is ticked. The checkboxes, combos and the three parallel ammo arrays are public, so the
 * choices can be read from outside the control.
 */
namespace BattleTech
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	public class ControlFinalTurno : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupFinTurno;
		private System.Windows.Forms.Panel panelMunicion;
		/// <summary>
		/// Drives panelMunicion through checkBoxExpulsar_CheckedChanged; that panel starts
		/// disabled, so no ammo check can be ticked until this one is checked.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxExpulsar;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Enables panelApagar; its own container panelCheckApagar is enabled only when the mech
		/// has at least one radiator.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxApagar;
		/// <summary>
		/// Enables panelEncender; its container panelCheckEncender is enabled only when
		/// estado.radiadoresApagados is above zero.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxEncender;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Panel panelCheckApagar;
		private System.Windows.Forms.Panel panelApagar;
		private System.Windows.Forms.Panel panelCheckEncender;
		private System.Windows.Forms.Panel panelEncender;
		/// <summary>
		/// Filled with the integers 1 to estado.mech.Radiadores, so each item is a count, not an
		/// index; with 3 radiators it holds 1, 2, 3. It stays empty when the mech has none.
		/// </summary>
		public System.Windows.Forms.ComboBox comboBoxNumApagar;
		/// <summary>
		/// Filled with the integers 1 to estado.radiadoresApagados; empty when that count is zero.
		/// </summary>
		public System.Windows.Forms.ComboBox comboBoxNumEncender;

		// Controles de seleccion de municion
		public InfoEquipo [ ] vectorMunicion;
		/// <summary>
		/// Parallel to vectorMunicion and vectorChecks: entry k is the position in
		/// estado.mech.Equipo of the bin shown by vectorChecks[k]. All three arrays are null after
		/// the parameterless constructor and have length zero when no bin qualifies.
		/// </summary>
		public int [ ] vectorIndicesMunicion;

		// Control para soltar garrote
		public System.Windows.Forms.CheckBox checkBoxSoltarGarrote;

		/// <summary>
		/// One CheckBox per listed ammo bin, in Equipo order; the constructor adds each one to
		/// panelMunicion.
		/// </summary>
		public System.Windows.Forms.CheckBox [ ] vectorChecks;


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Lays out the designer controls only: the ammo arrays stay null and every optional panel
		/// stays disabled.
		/// </summary>
		public ControlFinalTurno ()
		{
			InitializeComponent ();
		}


		/// <summary>
		/// InitializeComponent must run before anything else, because every step below uses
		/// panelCheckApagar, the combos or panelMunicion.
		/// </summary>
		public ControlFinalTurno ( EstadoMech estado )
		{
			InitializeComponent ();
			// Ammo checks are placed at X 15 and spaced alt = 22 pixels apart vertically, in
			// panelMunicion coordinates.
			Point coordinicio = new Point ( 15, 35 );
			int alt = 22;

			// Recorre todo el equipo buscando los radiadores y tambien la municion

			// RADIADORES
			// Comprueba si hay radiadores para apagar o encender
			if ( estado.mech.Radiadores > 0 )
			{
				// Enabling only the outer panel lets the user tick checkBoxApagar; the combo
				// inside panelApagar stays disabled until that checkbox's handler runs.
				panelCheckApagar.Enabled = true;
				for ( int i = 1; i <= estado.mech.Radiadores; i++ )
					comboBoxNumApagar.Items.Add ( i );
			}
			// Uses the count of radiators already shut down, so restarting is offered only when at
			// least one is off.
			if ( estado.radiadoresApagados > 0 )
			{
				panelCheckEncender.Enabled = true;
				for ( int i = 1; i <= estado.radiadoresApagados; i++ )
					comboBoxNumEncender.Items.Add ( i );
			}

			// MUNICION
			int numMunicion = 0;
			// The first pass only counts qualifying bins, so the arrays can be sized exactly. A
			// bin qualifies when it is ammunition, Operativo, has Cantidad above zero and is not
			// already in listaMunicionExpulsar.
			for ( int i = 0; i < estado.mech.NumEquipo; i++ )
			{
				if ( estado.mech.Equipo [ i ].Clase == claseSlot.MUNICION && estado.mech.Equipo [ i ].Operativo && estado.mech.Equipo [ i ].Cantidad > 0 )
				{
					bool existe;
					existe = false;
					// Scans the whole list without stopping at a match; any item equal under ==
					// excludes the bin.
					foreach ( InfoEquipo item in estado.listaMunicionExpulsar )
						if ( item == estado.mech.Equipo [ i ] )
							existe = true;

					if ( !existe )
						numMunicion++;
				}
			}
			// All three arrays share the length numMunicion. The second pass must apply the same
			// test as the first, or contador would run past the end or leave null slots.
			vectorMunicion = new InfoEquipo [ numMunicion ];
			vectorIndicesMunicion = new int [ numMunicion ];
			vectorChecks = new CheckBox [ numMunicion ];
			// Guarda en el vector de checks la municion
			int contador = 0;
			// The second pass repeats the exact filter and fills slot contador for each qualifying
			// bin, keeping Equipo order.
			for ( int i = 0; i < estado.mech.NumEquipo; i++ )
			{
				if ( estado.mech.Equipo [ i ].Clase == claseSlot.MUNICION && estado.mech.Equipo [ i ].Operativo && estado.mech.Equipo [ i ].Cantidad > 0 )
				{
					bool existe;
					existe = false;
					foreach ( InfoEquipo item in estado.listaMunicionExpulsar )
						if ( item == estado.mech.Equipo [ i ] )
							existe = true;

					if ( !existe )
					{
						vectorChecks [ contador ] = new CheckBox ();
						vectorChecks [ contador ].Text = estado.mech.Equipo [ i ].ToString ();
						// Y is 35 + (contador - 1) * 22, so the first check sits at 13, the second
						// at 35 and the third at 57. AutoScroll on panelMunicion exposes any
						// checks below its 168-pixel height.
						vectorChecks [ contador ].Location = new Point ( coordinicio.X, coordinicio.Y + ( contador - 1 ) * alt );
						vectorChecks [ contador ].Size = new Size ( 174, 20 );
						panelMunicion.Controls.Add ( vectorChecks [ contador ] );

						// The Equipo position is kept alongside the item, so a ticked
						// vectorChecks[k] can be traced back to the mech's equipment.
						vectorIndicesMunicion [ contador ] = i;					//guarda los indices
						vectorMunicion [ contador ] = estado.mech.Equipo [ i ]; //y los equipos

						contador++;
					}

				}
			} //for

			// Comprueba si el mech lleva garrote y habilita la opcion de soltarlo
			if ( estado.conGarrote )
				checkBoxSoltarGarrote.Enabled = true;

		}	//ControlFinalTurno

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent ()
		{
			this.groupFinTurno = new System.Windows.Forms.GroupBox ();
			this.checkBoxSoltarGarrote = new System.Windows.Forms.CheckBox ();
			this.panel1 = new System.Windows.Forms.Panel ();
			this.checkBoxExpulsar = new System.Windows.Forms.CheckBox ();
			this.panelCheckApagar = new System.Windows.Forms.Panel ();
			this.checkBoxApagar = new System.Windows.Forms.CheckBox ();
			this.panelApagar = new System.Windows.Forms.Panel ();
			this.comboBoxNumApagar = new System.Windows.Forms.ComboBox ();
			this.label1 = new System.Windows.Forms.Label ();
			this.panelCheckEncender = new System.Windows.Forms.Panel ();
			this.checkBoxEncender = new System.Windows.Forms.CheckBox ();
			this.panelEncender = new System.Windows.Forms.Panel ();
			this.comboBoxNumEncender = new System.Windows.Forms.ComboBox ();
			this.label2 = new System.Windows.Forms.Label ();
			this.panelMunicion = new System.Windows.Forms.Panel ();
			// Layout is suspended on every container while properties are set, so each change does
			// not trigger its own relayout; the matching ResumeLayout calls come at the end.
			this.groupFinTurno.SuspendLayout ();
			this.panel1.SuspendLayout ();
			this.panelCheckApagar.SuspendLayout ();
			this.panelApagar.SuspendLayout ();
			this.panelCheckEncender.SuspendLayout ();
			this.panelEncender.SuspendLayout ();
			this.SuspendLayout ();
			// 
			// groupFinTurno
			// 
			this.groupFinTurno.Controls.Add ( this.panelCheckEncender );
			this.groupFinTurno.Controls.Add ( this.panelEncender );
			this.groupFinTurno.Controls.Add ( this.checkBoxSoltarGarrote );
			this.groupFinTurno.Controls.Add ( this.panel1 );
			this.groupFinTurno.Controls.Add ( this.panelCheckApagar );
			this.groupFinTurno.Controls.Add ( this.panelApagar );
			this.groupFinTurno.Controls.Add ( this.panelMunicion );
			// Fills the whole UserControl, which is also sized 233 by 353.
			this.groupFinTurno.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupFinTurno.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.groupFinTurno.Location = new System.Drawing.Point ( 0, 0 );
			this.groupFinTurno.Name = "groupFinTurno";
			this.groupFinTurno.Size = new System.Drawing.Size ( 233, 353 );
			this.groupFinTurno.TabIndex = 1;
			this.groupFinTurno.TabStop = false;
			this.groupFinTurno.Text = "Fase de Fin de Turno";
			// 
			// checkBoxSoltarGarrote
			// 
			this.checkBoxSoltarGarrote.Enabled = false;
			// The check was created disabled just above; the EstadoMech constructor enables it
			// only when estado.conGarrote is true.
			this.checkBoxSoltarGarrote.Location = new System.Drawing.Point ( 29, 326 );
			this.checkBoxSoltarGarrote.Name = "checkBoxSoltarGarrote";
			this.checkBoxSoltarGarrote.Size = new System.Drawing.Size ( 104, 20 );
			this.checkBoxSoltarGarrote.TabIndex = 30;
			this.checkBoxSoltarGarrote.Text = "Soltar Garrote";
			// 
			// panel1
			// 
			this.panel1.Controls.Add ( this.checkBoxExpulsar );
			this.panel1.Location = new System.Drawing.Point ( 23, 17 );
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size ( 124, 32 );
			this.panel1.TabIndex = 26;
			// 
			// checkBoxExpulsar
			// 
			this.checkBoxExpulsar.Location = new System.Drawing.Point ( 5, 8 );
			this.checkBoxExpulsar.Name = "checkBoxExpulsar";
			this.checkBoxExpulsar.Size = new System.Drawing.Size ( 120, 16 );
			this.checkBoxExpulsar.TabIndex = 25;
			this.checkBoxExpulsar.Text = "Expulsar Munición";
			// This handler is the only code that enables panelMunicion.
			this.checkBoxExpulsar.CheckedChanged += new System.EventHandler ( this.checkBoxExpulsar_CheckedChanged );
			// 
			// panelCheckApagar
			// 
			this.panelCheckApagar.Controls.Add ( this.checkBoxApagar );
			// Starts disabled; only the EstadoMech constructor enables it, and only when the mech
			// has radiators, so the parameterless constructor never offers shutdown.
			this.panelCheckApagar.Enabled = false;
			this.panelCheckApagar.Location = new System.Drawing.Point ( 23, 206 );
			this.panelCheckApagar.Name = "panelCheckApagar";
			this.panelCheckApagar.Size = new System.Drawing.Size ( 129, 32 );
			this.panelCheckApagar.TabIndex = 27;
			// 
			// checkBoxApagar
			// 
			this.checkBoxApagar.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.checkBoxApagar.Location = new System.Drawing.Point ( 5, 8 );
			this.checkBoxApagar.Name = "checkBoxApagar";
			this.checkBoxApagar.Size = new System.Drawing.Size ( 133, 16 );
			this.checkBoxApagar.TabIndex = 25;
			this.checkBoxApagar.Text = "Apagar Radiadores";
			this.checkBoxApagar.CheckedChanged += new System.EventHandler ( this.checkBoxApagar_CheckedChanged );
			// 
			// panelApagar
			// 
			this.panelApagar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelApagar.Controls.Add ( this.comboBoxNumApagar );
			this.panelApagar.Controls.Add ( this.label1 );
			// Holds comboBoxNumApagar and stays disabled until checkBoxApagar is checked.
			this.panelApagar.Enabled = false;
			this.panelApagar.Location = new System.Drawing.Point ( 13, 222 );
			this.panelApagar.Name = "panelApagar";
			this.panelApagar.Size = new System.Drawing.Size ( 208, 41 );
			this.panelApagar.TabIndex = 25;
			// 
			// comboBoxNumApagar
			// 
			this.comboBoxNumApagar.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			// The DropDownList style set just above means only the listed counts can be chosen; no
			// text can be typed.
			this.comboBoxNumApagar.Font = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.comboBoxNumApagar.ItemHeight = 14;
			this.comboBoxNumApagar.Location = new System.Drawing.Point ( 149, 12 );
			this.comboBoxNumApagar.Name = "comboBoxNumApagar";
			this.comboBoxNumApagar.Size = new System.Drawing.Size ( 49, 22 );
			this.comboBoxNumApagar.TabIndex = 20;
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.label1.Location = new System.Drawing.Point ( 31, 15 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size ( 121, 16 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Número de radiadores:";
			// 
			// panelCheckEncender
			// 
			this.panelCheckEncender.Controls.Add ( this.checkBoxEncender );
			// Enabled by the EstadoMech constructor only when some radiators are already shut
			// down.
			this.panelCheckEncender.Enabled = false;
			this.panelCheckEncender.Location = new System.Drawing.Point ( 23, 267 );
			this.panelCheckEncender.Name = "panelCheckEncender";
			this.panelCheckEncender.Size = new System.Drawing.Size ( 141, 32 );
			this.panelCheckEncender.TabIndex = 29;
			// 
			// checkBoxEncender
			// 
			this.checkBoxEncender.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.checkBoxEncender.Location = new System.Drawing.Point ( 5, 8 );
			this.checkBoxEncender.Name = "checkBoxEncender";
			this.checkBoxEncender.Size = new System.Drawing.Size ( 141, 16 );
			this.checkBoxEncender.TabIndex = 25;
			this.checkBoxEncender.Text = "Encender Radiadores";
			this.checkBoxEncender.CheckedChanged += new System.EventHandler ( this.checkBoxEncender_CheckedChanged );
			// 
			// panelEncender
			// 
			this.panelEncender.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelEncender.Controls.Add ( this.comboBoxNumEncender );
			this.panelEncender.Controls.Add ( this.label2 );
			// Holds comboBoxNumEncender and stays disabled until checkBoxEncender is checked.
			this.panelEncender.Enabled = false;
			this.panelEncender.Location = new System.Drawing.Point ( 15, 284 );
			this.panelEncender.Name = "panelEncender";
			this.panelEncender.Size = new System.Drawing.Size ( 208, 38 );
			this.panelEncender.TabIndex = 28;
			// 
			// comboBoxNumEncender
			// 
			this.comboBoxNumEncender.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxNumEncender.Font = new System.Drawing.Font ( "Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.comboBoxNumEncender.ItemHeight = 14;
			this.comboBoxNumEncender.Location = new System.Drawing.Point ( 148, 10 );
			this.comboBoxNumEncender.Name = "comboBoxNumEncender";
			this.comboBoxNumEncender.Size = new System.Drawing.Size ( 49, 22 );
			this.comboBoxNumEncender.TabIndex = 20;
			// 
			// label2
			// 
			this.label2.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.label2.Location = new System.Drawing.Point ( 30, 14 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size ( 121, 16 );
			this.label2.TabIndex = 0;
			this.label2.Text = "Número de radiadores:";
			// 
			// panelMunicion
			// 
			this.panelMunicion.AutoScroll = true;
			this.panelMunicion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// Disabled until checkBoxExpulsar is checked; a disabled panel also blocks the ammo
			// checks added to it at runtime.
			this.panelMunicion.Enabled = false;
			this.panelMunicion.Font = new System.Drawing.Font ( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (Byte) ( 0 ) ) );
			this.panelMunicion.Location = new System.Drawing.Point ( 13, 33 );
			this.panelMunicion.Name = "panelMunicion";
			this.panelMunicion.Size = new System.Drawing.Size ( 208, 168 );
			this.panelMunicion.TabIndex = 24;
			// 
			// ControlFinalTurno
			// 
			this.Controls.Add ( this.groupFinTurno );
			this.Name = "ControlFinalTurno";
			this.Size = new System.Drawing.Size ( 233, 353 );
			// ResumeLayout(false) ends each suspension without forcing an immediate layout pass.
			this.groupFinTurno.ResumeLayout ( false );
			this.panel1.ResumeLayout ( false );
			this.panelCheckApagar.ResumeLayout ( false );
			this.panelApagar.ResumeLayout ( false );
			this.panelCheckEncender.ResumeLayout ( false );
			this.panelEncender.ResumeLayout ( false );
			this.ResumeLayout ( false );

		} // InitializeComponent
		#endregion Component Designer generated code


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			// Releases the designer container only on explicit disposal; the base call always
			// runs.
			if ( disposing )
			if ( components != null )
				components.Dispose ();
			base.Dispose ( disposing );
		} // Dispose


		private void checkBoxApagar_CheckedChanged ( object sender, System.EventArgs e )
		{
	        // Copies the checkbox state to panelApagar, so unchecking disables the combo again but
	        // keeps its selection.
	        if ( checkBoxApagar.Checked )
				panelApagar.Enabled = true;
		    else panelApagar.Enabled = false;
		} // checkBoxApagar_CheckedChanged

		private void checkBoxEncender_CheckedChanged ( object sender, System.EventArgs e )
		{
		    // Same gating for panelEncender and its restart-count combo.
		    if ( checkBoxEncender.Checked )
				panelEncender.Enabled = true;
		    else panelEncender.Enabled = false;
		} // checkBoxEncender_CheckedChanged

		private void checkBoxExpulsar_CheckedChanged ( object sender, System.EventArgs e )
		{
		    // Same gating for the ammo list; unchecking leaves the individual ammo checks ticked
		    // but disabled.
		    if ( checkBoxExpulsar.Checked )
				panelMunicion.Enabled = true;
		    else panelMunicion.Enabled = false;
		}	//	checkBoxExpulsar_CheckedChanged

	} // ControlFinalTurno
} // namespace BattleTech
