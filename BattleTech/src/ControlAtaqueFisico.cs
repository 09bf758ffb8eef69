/*
 * Builds the panel for the physical attack phase, listing each physical attack one player's mech
 * may make this turn, with a checkbox and two target combos per attack. The full constructor first
 * counts the eligible attacks and sizes five public parallel arrays to that count. It then fills
 * the arrays row by row while stacking a ControlFisico for each row in a scrolling panel. Rows
 * hold the mech's own arm-mounted physical weapons first, then entries built here for the punches,
 * kicks and club attack that the caller's flags enable. Index k in every array describes the same
 * row, so callers can match each checkbox to its weapon and targets.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BattleTech
{
	/// <summary>
	/// Descripción breve de ControlAtaqueFisico.
	/// </summary>
	public class ControlAtaqueFisico : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox groupAtaqueFisco;
		/// <summary>
		/// Scrolling container for the rows; each row sits 94 pixels below the last, and rows
		/// beyond its height are reached through AutoScroll.
		/// </summary>
		private System.Windows.Forms.Panel panelArmas;
		/// <summary>
		/// One combo per row listing every other player in index order, skipping the own player, so
		/// a player j after Jugador appears at item j-1.
		/// </summary>
		public System.Windows.Forms.ComboBox[] vectorCombosObjetivo;
		public System.Windows.Forms.CheckBox[] vectorCheksArmas;
		/// <summary>
		/// Each row's InfoEquipo is either the mech's own Equipo entry or one built in the
		/// constructor for a punch, kick or club.
		/// </summary>
		public InfoEquipo[] vectorArmas;
		/// <summary>
		/// Holds the Equipo index for a mech weapon, or a code for a built entry: 1001 and 1002 for
		/// the left and right punch, 2001 and 2002 for the left and right kick, 3000 for the club.
		/// </summary>
		public int[] vectorIndicesArmas;
		/// <summary>
		/// One combo per row, always filled with Mech followed by Hexagono.
		/// </summary>
		public System.Windows.Forms.ComboBox[] vectorCombosTipoObjetivo;
		private System.Windows.Forms.Label label1;

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Builds only the designer layout; the public arrays stay null until the other constructor
		/// runs.
		/// </summary>
		public ControlAtaqueFisico() {			
			// Necesario para admitir el Diseñador de Windows.Forms
			InitializeComponent();
		}

		/// <summary>
		/// Jugador indexes vectorEstados for the attacker, and each true flag adds exactly one row
		/// after the weapon rows.
		/// </summary>
		public ControlAtaqueFisico(int Jugador,ref EstadoMech[] vectorEstados,bool punoIzdo,bool punoDcho,bool patadaIzda,bool patadaDcha,bool garrotazo)
		{
			InitializeComponent();
			Point posIni=new Point(8,2);
			int salto=94;
			int armas=0;
			// Counts equipment that is a working physical weapon in a working location that has
			// not fired this turn, and that sits in an arm with both hand and shoulder present and
			// that side cleared for physical attacks.
			for(int i=0; i<vectorEstados[Jugador].mech.NumEquipo; i++)
				if(vectorEstados[Jugador].mech.Equipo[i].Clase==claseSlot.ARMAFISICA && vectorEstados[Jugador].mech.Equipo[i].Operativo
					&& vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[i].Loc]
					&& !vectorEstados[Jugador].vectorLocDisparadasTurno[vectorEstados[Jugador].mech.Equipo[i].Loc])
					if((vectorEstados[Jugador].mech.Equipo[i].Loc==(int)partesMech.BI && vectorEstados[Jugador].mech.ManoIzda && vectorEstados[Jugador].mech.HombroIzdo
						&& vectorEstados[Jugador].puedeAtacarArmasFisicasI)
						||(vectorEstados[Jugador].mech.Equipo[i].Loc==(int)partesMech.BD && vectorEstados[Jugador].mech.ManoDcha && vectorEstados[Jugador].mech.HombroDcho
						&& vectorEstados[Jugador].puedeAtacarArmasFisicasD))
						armas++;
			// Each enabled punch, kick or club adds one more row; with no weapons and no flags the
			// arrays are empty and the panel has no rows.
			if(punoIzdo)
				armas++;
			if(punoDcho)
				armas++;
			if(patadaIzda)
				armas++;
			if(patadaDcha)
				armas++;
			if(garrotazo)
				armas++;
			// All five arrays share this length, so row k lines up across them.
			vectorCombosObjetivo=new ComboBox[armas];
			vectorCombosTipoObjetivo=new ComboBox[armas];			
			vectorArmas=new InfoEquipo[armas];			
			vectorIndicesArmas=new int[armas];
			vectorCheksArmas=new CheckBox[armas];
			int act=0;
			// Repeats the counting test but stops once act reaches 2, so at most two equipment
			// weapons get rows.
			for(int i=0; i<vectorEstados[Jugador].mech.NumEquipo && act<2; i++)
				if(vectorEstados[Jugador].mech.Equipo[i].Clase==claseSlot.ARMAFISICA && vectorEstados[Jugador].mech.Equipo[i].Operativo
					&& vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[i].Loc]
					&& !vectorEstados[Jugador].vectorLocDisparadasTurno[vectorEstados[Jugador].mech.Equipo[i].Loc])
					if((vectorEstados[Jugador].mech.Equipo[i].Loc==(int)partesMech.BI && vectorEstados[Jugador].mech.ManoIzda && vectorEstados[Jugador].mech.HombroIzdo
						&& vectorEstados[Jugador].puedeAtacarArmasFisicasI)
						||(vectorEstados[Jugador].mech.Equipo[i].Loc==(int)partesMech.BD && vectorEstados[Jugador].mech.ManoDcha && vectorEstados[Jugador].mech.HombroDcho
						&& vectorEstados[Jugador].puedeAtacarArmasFisicasD))
					{
						// Records the Equipo index so a chosen row can be traced back to the
						// mech's equipment.
						vectorIndicesArmas[act]=i;
						vectorArmas[act]=vectorEstados[Jugador].mech.Equipo[i];
						ControlFisico arma=new ControlFisico();						
						arma.checkBoxArma.Text=vectorEstados[Jugador].mech.Equipo[i].ToString();
						vectorCheksArmas[act]=arma.checkBoxArma;
						// Labels are column then row, each 1-based and padded to two digits when
						// the 0-based value is below 9; columnaMapa 4 and filaMapa 11 give "0512
						// (Jugador 2)".
						for(int j=0; j<vectorEstados.Length; j++)
							if(j!=Jugador)
							{
								string columna="";
								if(vectorEstados[j].columnaMapa<9)
									columna+="0";
								columna+=Convert.ToString(vectorEstados[j].columnaMapa+1);
								string fila="";
								if(vectorEstados[j].filaMapa<9)
									fila+="0";
								fila+=Convert.ToString(vectorEstados[j].filaMapa+1);
								arma.comboBoxObjetivo.Items.Add(columna+fila+" (Jugador "+Convert.ToString(j)+")");
							}
						arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Mech);
						arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Hexagono);
						vectorCombosObjetivo[act]=arma.comboBoxObjetivo;
						vectorCombosTipoObjetivo[act]=arma.comboBoxTipoObjetivo;
						act++;
						panelArmas.Controls.Add(arma);
						// Computed after act++, so act-1 is this row's index: row 0 sits at y=2,
						// and row 2 sits at y=2+2*94=190.
						arma.Location=new Point(posIni.X,posIni.Y+(act-1)*salto);
					}
			if(punoIzdo)
			{
				// A punch is built as a physical weapon with range 1, no minimum and damage
				// Tons/10 rounded up, so a 55-ton mech punches for 6.
				InfoEquipo tmp=new InfoEquipo();
				tmp.Clase=claseSlot.ARMAFISICA;
				tmp.Nombre="Puño";
				tmp.Loc=(int)partesMech.BI;
				tmp.Pupa=(int)Math.Ceiling(vectorEstados[Jugador].mech.Tons/10d);
				tmp.Operativo=true;
				tmp.Minimo=0;
				tmp.Corto=1;
				tmp.Medio=1;
				tmp.Largo=1;
				// Code 1001 marks the left punch in place of an Equipo index; the loop below
				// builds the same target combos as the weapon rows.
				vectorIndicesArmas[act]=1001;
				vectorArmas[act]=tmp;
				ControlFisico arma=new ControlFisico();						
				arma.checkBoxArma.Text=tmp.ToString();
				vectorCheksArmas[act]=arma.checkBoxArma;
				for(int j=0; j<vectorEstados.Length; j++)
					if(j!=Jugador)
					{
						string columna="";
						if(vectorEstados[j].columnaMapa<9)
							columna+="0";
						columna+=Convert.ToString(vectorEstados[j].columnaMapa+1);
						string fila="";
						if(vectorEstados[j].filaMapa<9)
							fila+="0";
						fila+=Convert.ToString(vectorEstados[j].filaMapa+1);
						arma.comboBoxObjetivo.Items.Add(columna+fila+" (Jugador "+Convert.ToString(j)+")");
					}	
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Mech);
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Hexagono);
				vectorCombosObjetivo[act]=arma.comboBoxObjetivo;
				vectorCombosTipoObjetivo[act]=arma.comboBoxTipoObjetivo;
				act++;
				panelArmas.Controls.Add(arma);
				arma.Location=new Point(posIni.X,posIni.Y+(act-1)*salto);
			}
			if(punoDcho)
			{
				InfoEquipo tmp=new InfoEquipo();
				tmp.Clase=claseSlot.ARMAFISICA;
				tmp.Nombre="Puño";
				tmp.Loc=(int)partesMech.BD;
				tmp.Pupa=(int)Math.Ceiling(vectorEstados[Jugador].mech.Tons/10d);
				tmp.Operativo=true;
				tmp.Minimo=0;
				tmp.Corto=1;
				tmp.Medio=1;
				tmp.Largo=1;
				// Code 1002 marks the right punch, built exactly like the left one but located in
				// BD.
				vectorIndicesArmas[act]=1002;
				vectorArmas[act]=tmp;
				ControlFisico arma=new ControlFisico();						
				arma.checkBoxArma.Text=tmp.ToString();
				vectorCheksArmas[act]=arma.checkBoxArma;
				for(int j=0; j<vectorEstados.Length; j++)
					if(j!=Jugador)
					{
						string columna="";
						if(vectorEstados[j].columnaMapa<9)
							columna+="0";
						columna+=Convert.ToString(vectorEstados[j].columnaMapa+1);
						string fila="";
						if(vectorEstados[j].filaMapa<9)
							fila+="0";
						fila+=Convert.ToString(vectorEstados[j].filaMapa+1);
						arma.comboBoxObjetivo.Items.Add(columna+fila+" (Jugador "+Convert.ToString(j)+")");
					}	
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Mech);
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Hexagono);
				vectorCombosObjetivo[act]=arma.comboBoxObjetivo;
				vectorCombosTipoObjetivo[act]=arma.comboBoxTipoObjetivo;
				act++;
				panelArmas.Controls.Add(arma);
				arma.Location=new Point(posIni.X,posIni.Y+(act-1)*salto);
			}
			if(patadaIzda)
			{
				InfoEquipo tmp=new InfoEquipo();
				tmp.Clase=claseSlot.ARMAFISICA;
				tmp.Nombre="Pierna";
				tmp.Loc=(int)partesMech.PI;
				// Kick damage is Tons/5 rounded up, twice a punch, so a 55-ton mech kicks for 11.
				tmp.Pupa=(int)Math.Ceiling(vectorEstados[Jugador].mech.Tons/5d);
				tmp.Operativo=true;
				tmp.Minimo=0;
				tmp.Corto=1;
				tmp.Medio=1;
				tmp.Largo=1;
				// Code 2001 marks the left kick in location PI.
				vectorIndicesArmas[act]=2001;
				vectorArmas[act]=tmp;
				ControlFisico arma=new ControlFisico();						
				arma.checkBoxArma.Text=tmp.ToString();
				vectorCheksArmas[act]=arma.checkBoxArma;
				for(int j=0; j<vectorEstados.Length; j++)
					if(j!=Jugador)
					{
						string columna="";
						if(vectorEstados[j].columnaMapa<9)
							columna+="0";
						columna+=Convert.ToString(vectorEstados[j].columnaMapa+1);
						string fila="";
						if(vectorEstados[j].filaMapa<9)
							fila+="0";
						fila+=Convert.ToString(vectorEstados[j].filaMapa+1);
						arma.comboBoxObjetivo.Items.Add(columna+fila+" (Jugador "+Convert.ToString(j)+")");
					}	
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Mech);
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Hexagono);
				vectorCombosObjetivo[act]=arma.comboBoxObjetivo;
				vectorCombosTipoObjetivo[act]=arma.comboBoxTipoObjetivo;
				act++;
				panelArmas.Controls.Add(arma);
				arma.Location=new Point(posIni.X,posIni.Y+(act-1)*salto);
			}
			if(patadaDcha)
			{
				InfoEquipo tmp=new InfoEquipo();
				tmp.Clase=claseSlot.ARMAFISICA;
				tmp.Nombre="Pierna";
				tmp.Loc=(int)partesMech.PD;
				tmp.Pupa=(int)Math.Ceiling(vectorEstados[Jugador].mech.Tons/5d);
				tmp.Operativo=true;
				tmp.Minimo=0;
				tmp.Corto=1;
				tmp.Medio=1;
				tmp.Largo=1;
				// Code 2002 marks the right kick in location PD.
				vectorIndicesArmas[act]=2002;
				vectorArmas[act]=tmp;
				ControlFisico arma=new ControlFisico();						
				arma.checkBoxArma.Text=tmp.ToString();
				vectorCheksArmas[act]=arma.checkBoxArma;
				for(int j=0; j<vectorEstados.Length; j++)
					if(j!=Jugador)
					{
						string columna="";
						if(vectorEstados[j].columnaMapa<9)
							columna+="0";
						columna+=Convert.ToString(vectorEstados[j].columnaMapa+1);
						string fila="";
						if(vectorEstados[j].filaMapa<9)
							fila+="0";
						fila+=Convert.ToString(vectorEstados[j].filaMapa+1);
						arma.comboBoxObjetivo.Items.Add(columna+fila+" (Jugador "+Convert.ToString(j)+")");
					}	
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Mech);
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Hexagono);
				vectorCombosObjetivo[act]=arma.comboBoxObjetivo;
				vectorCombosTipoObjetivo[act]=arma.comboBoxTipoObjetivo;
				act++;
				panelArmas.Controls.Add(arma);
				arma.Location=new Point(posIni.X,posIni.Y+(act-1)*salto);
			}
			if(garrotazo)
			{
				// The club uses both arms, BI as Loc and BD as LocSecundaria, and deals kick
				// damage of Tons/5 rounded up.
				InfoEquipo tmp=new InfoEquipo();
				tmp.Clase=claseSlot.ARMAFISICA;
				tmp.Nombre="Garrote";
				tmp.Loc=(int)partesMech.BI;
				tmp.LocSecundaria=(int)partesMech.BD;
				tmp.Pupa=(int)Math.Ceiling(vectorEstados[Jugador].mech.Tons/5d);
				tmp.Operativo=true;
				tmp.Minimo=0;
				tmp.Corto=1;
				tmp.Medio=1;
				tmp.Largo=1;
				// Code 3000 marks the club row.
				vectorIndicesArmas[act]=3000;
				vectorArmas[act]=tmp;
				ControlFisico arma=new ControlFisico();						
				arma.checkBoxArma.Text=tmp.ToString();
				vectorCheksArmas[act]=arma.checkBoxArma;
				for(int j=0; j<vectorEstados.Length; j++)
					if(j!=Jugador)
					{
						string columna="";
						if(vectorEstados[j].columnaMapa<9)
							columna+="0";
						columna+=Convert.ToString(vectorEstados[j].columnaMapa+1);
						string fila="";
						if(vectorEstados[j].filaMapa<9)
							fila+="0";
						fila+=Convert.ToString(vectorEstados[j].filaMapa+1);
						arma.comboBoxObjetivo.Items.Add(columna+fila+" (Jugador "+Convert.ToString(j)+")");
					}
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Mech);
				arma.comboBoxTipoObjetivo.Items.Add(tipoObjetivo.Hexagono);
				vectorCombosObjetivo[act]=arma.comboBoxObjetivo;
				vectorCombosTipoObjetivo[act]=arma.comboBoxTipoObjetivo;
				act++;
				panelArmas.Controls.Add(arma);
				arma.Location=new Point(posIni.X,posIni.Y+(act-1)*salto);
			}
		}

		/// <summary>
		/// Limpiar los recursos que se estén utilizando.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Contained components are released only on an explicit dispose; components is left
			// null in this class, so the check skips them.
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			// The base UserControl dispose also releases child controls, including the
			// ControlFisico rows added to panelArmas.
			base.Dispose(disposing);
		}

		#region Código generado por el Diseñador de componentes
		/// <summary>
		/// Método necesario para admitir el Diseñador. No se puede modificar
		/// el contenido del método con el editor de código.
		/// </summary>
		private void InitializeComponent() {
			this.groupAtaqueFisco = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelArmas = new System.Windows.Forms.Panel();
			this.groupAtaqueFisco.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupAtaqueFisco
			// 
			this.groupAtaqueFisco.Controls.Add(this.label1);
			this.groupAtaqueFisco.Controls.Add(this.panelArmas);
			this.groupAtaqueFisco.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupAtaqueFisco.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.groupAtaqueFisco.Location = new System.Drawing.Point(0, 0);
			this.groupAtaqueFisco.Name = "groupAtaqueFisco";
			this.groupAtaqueFisco.Size = new System.Drawing.Size(233, 353);
			this.groupAtaqueFisco.TabIndex = 0;
			this.groupAtaqueFisco.TabStop = false;
			this.groupAtaqueFisco.Text = "Fase de Ataques Físicos";
			// 
			// label1
			// 
			this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(8, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(112, 16);
			this.label1.TabIndex = 24;
			this.label1.Text = "Armas Disponibles:";
			// 
			// panelArmas
			// 
			this.panelArmas.AutoScroll = true;
			this.panelArmas.Location = new System.Drawing.Point(3, 42);
			this.panelArmas.Name = "panelArmas";
			this.panelArmas.Size = new System.Drawing.Size(227, 307);
			this.panelArmas.TabIndex = 23;
			// 
			// ControlAtaqueFisico
			// 
			this.Controls.Add(this.groupAtaqueFisco);
			this.Name = "ControlAtaqueFisico";
			this.Size = new System.Drawing.Size(233, 353);
			this.groupAtaqueFisco.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
