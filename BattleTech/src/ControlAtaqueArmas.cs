/*
 * Builds the weapon-attack panel for one player's mech. The constructor counts the mech's usable
 * weapons (operative, in an operative location, not "AMS"), sizes parallel arrays to that count,
 * and adds one ControlArma row per weapon to a scrolling panel. Each row's check boxes and combos
 * are exposed through the public arrays so the caller can read the choices by index. The target
 * combos list every other player by a four-digit map coordinate. Ammunition combos get the
 * operative, non-ejected, non-empty bins matching each weapon. Checking the club box locks the
 * weapon controls, and the "Todas a Primario" button copies the primary target to every row.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;


namespace BattleTech
{
	/// <summary>
	/// Description résumée de ControlAtaqueArmas.
	/// </summary>
	public class ControlAtaqueArmas : System.Windows.Forms.UserControl
	{
        private System.Windows.Forms.Panel panelArmas;
        /// <summary>
        /// Entry i of each of these public arrays belongs to the same weapon row, in the order the
        /// weapons appear in mech.Equipo.
        /// </summary>
        public System.Windows.Forms.ComboBox[] vectorCombosObjetivo;
        private System.Windows.Forms.Label label1;
        public  System.Windows.Forms.ComboBox[] vectorCombosMunicion;
        public System.Windows.Forms.ComboBox[] vectorCombosTipoObjetivo;
        public InfoEquipo[] vectorArmas;
        /// <summary>
        /// Position in mech.Equipo of each listed weapon, so a row index can be mapped back to the
        /// mech's equipment list.
        /// </summary>
        public int[] vectorIndicesArmas;
        public System.Windows.Forms.ComboBox comboBoxObjetivoPrimario;
        public System.Windows.Forms.GroupBox groupAtaqueArmas;
        public System.Windows.Forms.CheckBox checkBoxGarrote;
        private System.Windows.Forms.Label labelObjetivoPrimario;
        private System.Windows.Forms.Button buttonTodas;
        public System.Windows.Forms.CheckBox[] vectorCheksArmas;
        public System.Windows.Forms.CheckBox[] vectorCheksDobleCadencia;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds only the designer layout; every weapon array stays null and the panel stays
		/// empty.
		/// </summary>
		public ControlAtaqueArmas()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        /// <summary>
        /// Jugador indexes vectorEstados for the attacking player, and every other entry becomes a
        /// target option; mapaJuego is read only for the hex the attacker stands on.
        /// </summary>
        public ControlAtaqueArmas( int Jugador, ref EstadoMech[] vectorEstados, ref Mapa mapaJuego )
        {
		    InitializeComponent();

            Point pLocation = new Point(8,2);
            // Vertical spacing in pixels between weapon rows: row n is placed at y = 2 + n*119, so
            // the third row (n = 2) sits at y = 240.
            int Dif = 119;

            // This first pass only counts, so the arrays can be sized exactly; its filter must
            // match the second loop's filter or the array indices would run past the end.
            int numArmas = 0;
            for( int i = 0; i < vectorEstados[Jugador].mech.NumEquipo; i++ )
                if( vectorEstados[Jugador].mech.Equipo[i].Clase == claseSlot.ARMA 
                 && vectorEstados[Jugador].mech.Equipo[i].Operativo
                 && vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[i].Loc] 
                 && vectorEstados[Jugador].mech.Equipo[i].Especial != "AMS" ) numArmas++;

            vectorCombosObjetivo = new System.Windows.Forms.ComboBox[numArmas];
            vectorCombosMunicion = new System.Windows.Forms.ComboBox[numArmas];
            vectorCombosTipoObjetivo = new System.Windows.Forms.ComboBox[numArmas];
            vectorArmas = new InfoEquipo[numArmas];
            vectorIndicesArmas = new int[numArmas];
            vectorCheksArmas = new System.Windows.Forms.CheckBox[numArmas];
            vectorCheksDobleCadencia = new System.Windows.Forms.CheckBox[numArmas];

            // The empty first item lets the primary target be left unset, so player entries start
            // at index 1.
            comboBoxObjetivoPrimario.Items.Add("");

            for( int k = 0; k < vectorEstados.Length; k++ ) 
				if( k != Jugador )
				{
					// Column+1 and row+1 are each padded to two digits, e.g. column 4 and row 11
					// give "0512".
					string coordObjetivo = "";
					if( vectorEstados[k].columnaMapa < 9 ) coordObjetivo += "0";
					coordObjetivo += Convert.ToString( vectorEstados[k].columnaMapa+1 );
					if( vectorEstados[k].filaMapa < 9 ) coordObjetivo += "0";
					coordObjetivo += Convert.ToString( vectorEstados[k].filaMapa+1 );
                    comboBoxObjetivoPrimario.Items.Add( coordObjetivo + " (Jugador " + k + ")" );
				}

            int numArmaNueva = 0;

            for( int l = 0; l < vectorEstados[Jugador].mech.NumEquipo; l++ )
                if( vectorEstados[Jugador].mech.Equipo[l].Clase == claseSlot.ARMA 
                    && vectorEstados[Jugador].mech.Equipo[l].Operativo
                    && vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[l].Loc] 
                    && vectorEstados[Jugador].mech.Equipo[l].Especial != "AMS" )
                {
                    vectorIndicesArmas[numArmaNueva] = l;
                    vectorArmas[numArmaNueva] = vectorEstados[Jugador].mech.Equipo[l];
                    ControlArma ControlesArmas = new ControlArma();

                    ControlesArmas.checkBoxArma.Text = vectorEstados[Jugador].mech.Equipo[l].ToString();
                    vectorCheksArmas[numArmaNueva] = ControlesArmas.checkBoxArma;

                    // The double-rate check box is made visible here only for "Ultra" weapons.
                    if( vectorEstados[Jugador].mech.Equipo[l].Especial == "Ultra" )
                        ControlesArmas.checkBoxDobleCadencia.Visible = true;

                    vectorCheksDobleCadencia[numArmaNueva] = ControlesArmas.checkBoxDobleCadencia;
                    // "Ninguno" is always item 0, so every target combo has at least one item.
                    ControlesArmas.comboBoxObjetivo.Items.Add( "Ninguno" );

                    for( int m = 0; m < vectorEstados.Length; m++ ) 
                        if( m != Jugador )
                        {
                            string coordObjetivo = "";
                            if( vectorEstados[m].columnaMapa < 9 ) coordObjetivo += "0";
                            coordObjetivo += Convert.ToString( vectorEstados[m].columnaMapa+1 );
                            if( vectorEstados[m].filaMapa < 9 ) coordObjetivo += "0";
                            coordObjetivo += Convert.ToString( vectorEstados[m].filaMapa+1 );
                            ControlesArmas.comboBoxObjetivo.Items.Add( coordObjetivo + " (Jugador " + m + ")" );
                        }

                    // Mech is added first so that item 0, chosen by buttonTodas_Click, targets a
                    // mech.
                    ControlesArmas.comboBoxTipoObjetivo.Items.Add( tipoObjetivo.Mech );
                    ControlesArmas.comboBoxTipoObjetivo.Items.Add( tipoObjetivo.Hexagono );

                    vectorCombosObjetivo[numArmaNueva] = ControlesArmas.comboBoxObjetivo;
                    vectorCombosMunicion[numArmaNueva] = ControlesArmas.comboBoxMunicion;
                    vectorCombosTipoObjetivo[numArmaNueva] = ControlesArmas.comboBoxTipoObjetivo;

                    // The counter is incremented before positioning, which is why the row offset
                    // uses numArmaNueva-1.
                    numArmaNueva++;

                    panelArmas.Controls.Add( ControlesArmas );
                    ControlesArmas.Location = new System.Drawing.Point( pLocation.X, pLocation.Y + (numArmaNueva-1)*Dif );
                
                }//if Utilizable

			// Second pass over the equipment fills the ammunition combos from operative bins in
			// operative locations.
			for( int t = 0; t < vectorEstados[Jugador].mech.NumEquipo; t++ )
				if( vectorEstados[Jugador].mech.Equipo[t].Clase == claseSlot.MUNICION 
                    && vectorEstados[Jugador].mech.Equipo[t].Operativo
                    && vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[t].Loc] )
				{
                    // Bins already in listaMunicionExpulsar (compared with ==) are not offered,
                    // and the scan stops at the first match.
                    bool expulsadaYa = false;
                    IEnumerator myEnumerator = vectorEstados[Jugador].listaMunicionExpulsar.GetEnumerator();
                    while ( myEnumerator.MoveNext() && expulsadaYa == false )
                    {
                        InfoEquipo infoMuni = (InfoEquipo) myEnumerator.Current;
                        if( infoMuni == vectorEstados[Jugador].mech.Equipo[t] )  expulsadaYa = true;
                    }

                    if( expulsadaYa == false )
                    {
					    // A bin is offered to every weapon whose Codigo or CodNoOS equals its
					    // CodigoArma, so one bin can appear in several rows; bins with Cantidad 0
					    // are skipped.
					    for( int i = 0; i < vectorArmas.Length; i++ )
						    if( vectorArmas[i].Codigo == vectorEstados[Jugador].mech.Equipo[t].CodigoArma
                            ||  vectorArmas[i].CodNoOS == vectorEstados[Jugador].mech.Equipo[t].CodigoArma  )
							    if( vectorEstados[Jugador].mech.Equipo[t].Cantidad > 0 )
								    vectorCombosMunicion[i].Items.Add( vectorEstados[Jugador].mech.Equipo[t] );
                    }

				}//if munición

			// MapaHex is indexed [row, column].
			Hexagono tempHex = mapaJuego.MapaHex[ vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa ];
			// The club box stays disabled, as set by the designer, unless the mech has no club and
			// the hex has clubs, light or dense woods, or a collapsed building that is not a light
			// one.
			if( !vectorEstados[Jugador].conGarrote )
			{
				if( tempHex.NumGarrotes > 0 
					|| tempHex.Objeto == tipoObjeto.BosqueLigero 
					|| tempHex.Objeto == tipoObjeto.BosqueDenso 
                    || (tempHex.edificioDerrumbado && tempHex.Objeto != tipoObjeto.EdificioLigero ) ) 
						checkBoxGarrote.Enabled = true;
			}//si no tiene garrote

			// Clubs or woods relabel the box "Recoger Garrote"; a collapsed building alone keeps
			// the "Intentar Coger Garrote" text.
			if( tempHex.NumGarrotes > 0 
				|| tempHex.Objeto == tipoObjeto.BosqueLigero 
				|| tempHex.Objeto == tipoObjeto.BosqueDenso ) checkBoxGarrote.Text = "Recoger Garrote";

		}//constructor

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposal of components runs only on an explicit Dispose, not during finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.groupAtaqueArmas = new System.Windows.Forms.GroupBox();
            this.buttonTodas = new System.Windows.Forms.Button();
            this.checkBoxGarrote = new System.Windows.Forms.CheckBox();
            this.comboBoxObjetivoPrimario = new System.Windows.Forms.ComboBox();
            this.labelObjetivoPrimario = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelArmas = new System.Windows.Forms.Panel();
            this.groupAtaqueArmas.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupAtaqueArmas
            // 
            this.groupAtaqueArmas.Controls.Add(this.buttonTodas);
            this.groupAtaqueArmas.Controls.Add(this.checkBoxGarrote);
            this.groupAtaqueArmas.Controls.Add(this.comboBoxObjetivoPrimario);
            this.groupAtaqueArmas.Controls.Add(this.labelObjetivoPrimario);
            this.groupAtaqueArmas.Controls.Add(this.label1);
            this.groupAtaqueArmas.Controls.Add(this.panelArmas);
            this.groupAtaqueArmas.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.groupAtaqueArmas.Location = new System.Drawing.Point(0, 0);
            this.groupAtaqueArmas.Name = "groupAtaqueArmas";
            this.groupAtaqueArmas.Size = new System.Drawing.Size(233, 353);
            this.groupAtaqueArmas.TabIndex = 3;
            this.groupAtaqueArmas.TabStop = false;
            this.groupAtaqueArmas.Text = "Fase de Ataque con Armas";
            // 
            // buttonTodas
            // 
            this.buttonTodas.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.buttonTodas.Location = new System.Drawing.Point(112, 49);
            this.buttonTodas.Name = "buttonTodas";
            this.buttonTodas.Size = new System.Drawing.Size(98, 23);
            this.buttonTodas.TabIndex = 26;
            this.buttonTodas.Text = "Todas a Primario";
            this.buttonTodas.Click += new System.EventHandler(this.buttonTodas_Click);
            // 
            // checkBoxGarrote
            // 
            this.checkBoxGarrote.Enabled = false;
            this.checkBoxGarrote.Location = new System.Drawing.Point(37, 327);
            this.checkBoxGarrote.Name = "checkBoxGarrote";
            this.checkBoxGarrote.Size = new System.Drawing.Size(156, 17);
            this.checkBoxGarrote.TabIndex = 25;
            this.checkBoxGarrote.Text = "Intentar Coger Garrote";
            this.checkBoxGarrote.CheckedChanged += new System.EventHandler(this.checkBoxGarrote_CheckedChanged);
            // 
            // comboBoxObjetivoPrimario
            // 
            this.comboBoxObjetivoPrimario.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxObjetivoPrimario.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.comboBoxObjetivoPrimario.ItemHeight = 14;
            this.comboBoxObjetivoPrimario.Location = new System.Drawing.Point(107, 20);
            this.comboBoxObjetivoPrimario.Name = "comboBoxObjetivoPrimario";
            this.comboBoxObjetivoPrimario.Size = new System.Drawing.Size(117, 22);
            this.comboBoxObjetivoPrimario.TabIndex = 23;
            // 
            // labelObjetivoPrimario
            // 
            this.labelObjetivoPrimario.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelObjetivoPrimario.Location = new System.Drawing.Point(19, 23);
            this.labelObjetivoPrimario.Name = "labelObjetivoPrimario";
            this.labelObjetivoPrimario.Size = new System.Drawing.Size(97, 16);
            this.labelObjetivoPrimario.TabIndex = 24;
            this.labelObjetivoPrimario.Text = "Objetivo Primario:";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label1.Location = new System.Drawing.Point(8, 52);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(112, 16);
            this.label1.TabIndex = 22;
            this.label1.Text = "Armas Disponibles:";
            // 
            // panelArmas
            // 
            this.panelArmas.AutoScroll = true;
            this.panelArmas.Location = new System.Drawing.Point(3, 75);
            this.panelArmas.Name = "panelArmas";
            this.panelArmas.Size = new System.Drawing.Size(227, 243);
            this.panelArmas.TabIndex = 0;
            // 
            // ControlAtaqueArmas
            // 
            this.Controls.Add(this.groupAtaqueArmas);
            this.Name = "ControlAtaqueArmas";
            this.Size = new System.Drawing.Size(233, 353);
            this.groupAtaqueArmas.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Checking the club box disables weapon selection, the primary target and the copy button;
        /// unchecking it restores them.
        /// </summary>
        private void checkBoxGarrote_CheckedChanged(object sender, System.EventArgs e)
        {
            if( checkBoxGarrote.Checked == true )
			{
				panelArmas.Enabled = false;
				comboBoxObjetivoPrimario.Enabled = false;
				labelObjetivoPrimario.Enabled = false;
                buttonTodas.Enabled = false;
			}
			else
			{
				panelArmas.Enabled = true;
				comboBoxObjetivoPrimario.Enabled = true;
				labelObjetivoPrimario.Enabled = true;
                buttonTodas.Enabled = true;
			}
        }

        /// <summary>
        /// Applies the primary target to each weapon row: it checks the weapon, selects its first
        /// ammo bin and sets the target type to Mech.
        /// </summary>
        private void buttonTodas_Click(object sender, System.EventArgs e)
        {
            for( int i = 0; i < this.vectorArmas.Length; i++ )
            {
                // Each target combo built by the constructor starts with "Ninguno", so this count
                // test holds for every row.
                bool utilizable = this.vectorCombosObjetivo[i].Items.Count > 0;

                if( utilizable )
                {
				    this.vectorCheksArmas[i].Checked = true;
                    // Weapons without listed ammunition keep an empty ammo selection.
                    if( this.vectorCombosMunicion[i].Items.Count > 0 ) this.vectorCombosMunicion[i].SelectedItem = this.vectorCombosMunicion[i].Items[0];
                    // The constructor never lists "AMS" weapons, so for its rows this branch is
                    // always taken.
                    if( this.vectorArmas[i].Especial != "AMS" )
                    {
				        // The target is copied as text, not as a selected index.
				        this.vectorCombosObjetivo[i].Text = this.comboBoxObjetivoPrimario.Text;
				        // Item 0 is tipoObjetivo.Mech, added first in the constructor.
				        this.vectorCombosTipoObjetivo[i].SelectedItem = this.vectorCombosTipoObjetivo[i].Items[0];
                    }

                }//if utilizable

            }//for each arma

        }
    }
}
