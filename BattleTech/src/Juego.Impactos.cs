/*
 * Resolves the damage side of a turn. resolverAtaqueFisicoJugador works through the players'
 * physical attacks one call per player, rolling to hit, choosing a hit location, scaling damage
 * and applying it, then hands control to the heat or end-of-turn phase. Damage goes through
 * quitaPuntosLocalizacion, which drains armour, then internal structure, then moves inward. It
 * calls posibleImpactoCritico and impactoCritico for critical hits and destruirParte and
 * mechDestruido when parts or mechs are lost. The helpers share vectorEstados, mapaJuego, the
 * random generador and the jugadoresOperativos count, and log every step through EventoTextoLog.
 */
using System;
using System.Windows.Forms;

namespace BattleTech
{
	public partial class Juego
	{
		/// <summary>
		/// Handles the player at position indiceJugador, then calls itself for the next index, so
		/// the caller must set indiceJugador to 0 before the first call. Only the last call, for
		/// index numJugadores-1, runs the end-of-phase work.
		/// </summary>
		private void resolverAtaqueFisicoJugador() {
			// vectorNumerosJugador gives the order in which players resolve, so indiceJugador is a
			// position in that order, not a player number.
			Jugador=vectorNumerosJugador[indiceJugador];
			//Resuelve el ataque físico (si es que ha hecho alguno)
			if(vectorEstados[Jugador].AtaqueFisicoTurno!=null) {
				// Attacks are stored as parallel arrays (vectorArmas, vectorDisparadas,
				// vectorObjetivos, vectorTipoObjetivos, vectorTiradasImpactarMech), all read with
				// the same index i.
				EventoTextoLog("\t- Jugador " + Jugador + ":" + Environment.NewLine);
				for(int i=0;i<vectorEstados[Jugador].AtaqueFisicoTurno.vectorArmas.Length;i++) {
					InfoEquipo ie=vectorEstados[Jugador].AtaqueFisicoTurno.vectorArmas[i];
					// Only entries flagged as used this turn are resolved, and the others produce
					// no log line.
					if(vectorEstados[Jugador].AtaqueFisicoTurno.vectorDisparadas[i]) {	//	Arma disparada
						EventoTextoLog("		· " + ie.ToString()+" :" + Environment.NewLine);
						// Stays -1 when no operative mech stands on the target hex. In that case
						// the mech branch below is skipped.
						int jugadorObjetivo=-1;
						// The target point holds the row in X and the column in Y. The loop stops
						// at the first operative mech found on that hex.
						for(int j=0;j<vectorEstados.Length&&jugadorObjetivo==-1;j++)
							if(vectorEstados[j].mechOperativo && vectorEstados[j].filaMapa==
								vectorEstados[Jugador].AtaqueFisicoTurno.vectorObjetivos[i].X &&
								vectorEstados[j].columnaMapa==vectorEstados[Jugador].AtaqueFisicoTurno.vectorObjetivos[i].Y)
								jugadorObjetivo=j;
						if(jugadorObjetivo!=-1 && vectorEstados[Jugador].AtaqueFisicoTurno.vectorTipoObjetivos[i]==tipoObjetivo.Mech)
						{	// Ataque al mech adyacente
							// A 2d6 roll (2..12). The attack hits when it is at least the needed
							// roll, which was worked out earlier and stored in
							// vectorTiradasImpactarMech.
							int tirada=generador.Next(1,7)+generador.Next(1,7);
							if(tirada >= vectorEstados[Jugador].AtaqueFisicoTurno.vectorTiradasImpactarMech[i]) {	// Impacto
								// A kick that hits makes the target owe one piloting check, and a
								// kick that misses makes the attacker owe one. Both are rolled
								// together once the last player has been resolved.
								if(configJuego.ChequeosPilotaje && ie.Nombre=="Pierna")
									vectorEstados[jugadorObjetivo].numChequeosAtaqueFisico++;
								EventoTextoLog("		  ¡¡El ataque impactó!! al Jugador " + jugadorObjetivo + " (Tirada: " + tirada +
								   ", Tirada necesaria para impactar: "+
								   vectorEstados[Jugador].AtaqueFisicoTurno.vectorTiradasImpactarMech[i] + ")." +
									Environment.NewLine);
								// The attack angle, relative to the target, picks which location
								// table applies.
								anguloDisparo ad=direccionDisparo(Jugador,jugadorObjetivo);
								partesMech pm=partesMech.BI;
								// Effective height is hex level + 1, lowered by one in a river hex
								// with no road. For example, level 2 with a river gives 2, which
								// equals a target on a plain level 1 hex (also 2).
								int alt=mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa,vectorEstados[Jugador].columnaMapa].Nivel+1;
								if(!mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa,vectorEstados[Jugador].columnaMapa].ConCarretera &&
									mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa,vectorEstados[Jugador].columnaMapa].ConRio)
									alt--;
								int altO=mapaJuego.MapaHex[vectorEstados[jugadorObjetivo].filaMapa,vectorEstados[jugadorObjetivo].columnaMapa].Nivel+1;
								if(!mapaJuego.MapaHex[vectorEstados[jugadorObjetivo].filaMapa,vectorEstados[jugadorObjetivo].columnaMapa].ConCarretera &&
									mapaJuego.MapaHex[vectorEstados[jugadorObjetivo].filaMapa,vectorEstados[jugadorObjetivo].columnaMapa].ConRio)
									altO--;
								// At equal height each weapon uses its own table: punches and
								// kicks roll 1d6 on their tables, and the club rolls 2d6 on the
								// full weapon table.
								if((Math.Abs(alt-altO))==0) {
									if(ie.Nombre=="Puño") {
										int tlp=generador.Next(1,7);
										pm=calculaParteImpactoPunetazo(ad,tlp);
									}
									else if(ie.Nombre=="Pierna") {
										int tlp=generador.Next(1,7);
										pm=calculaParteImpactoPatada(ad,tlp);
									}
									else if(ie.Nombre=="Garrote") {
										int tlp=generador.Next(1,7)+generador.Next(1,7);
										pm=calculaParteImpactoArma(ad,tlp);
									}
								}
								else if(alt>altO) {
									int tlp=generador.Next(1,7);
									pm=calculaParteImpactoPunetazo(ad,tlp);
								}
								else if(vectorEstados[jugadorObjetivo].enSuelo==false) {
									int tlp=generador.Next(1,7);
									pm=calculaParteImpactoPatada(ad,tlp);
								}
								else {
									// Lower attacker against a prone target: only punches and
									// clubs choose a location. A kick keeps the default left arm
									// (BI).
									if(ie.Nombre=="Puño") {
										int tlp=generador.Next(1,7);
										pm=calculaParteImpactoPunetazo(ad,tlp);
									}
									else if(ie.Nombre=="Garrote") {
										int tlp=generador.Next(1,7)+generador.Next(1,7);
										pm=calculaParteImpactoArma(ad,tlp);
									}
								}
								// Base damage comes from the equipment entry. It is then scaled by
								// the per-limb multipliers, which impactoCritico halves when arm
								// or leg actuators are hit; the result is truncated to int.
								int pupa=ie.Pupa;	//Equipo
								if(ie.Nombre=="Puño") {
									if(ie.Loc==(int)partesMech.BI)
										pupa=(int)(pupa*vectorEstados[Jugador].modPupaPunetazosI);
									else if(ie.Loc==(int)partesMech.BD)
										pupa=(int)(pupa*vectorEstados[Jugador].modPupaPunetazosD);
								}
								else if(ie.Nombre=="Pierna") {
									if(ie.Loc==(int)partesMech.PI)
										pupa=(int)(pupa*vectorEstados[Jugador].modPupaPatadasI);
									else if(ie.Loc==(int)partesMech.PD)
										pupa=(int)(pupa*vectorEstados[Jugador].modPupaPatadasD);
								}
								// With triple-strength myomer and heat of 9 or more, the already
								// scaled damage is doubled.
								if(vectorEstados[Jugador].mech.MiometroTripleFuerza == true && vectorEstados[Jugador].calorActual >= 9) {
									pupa *= 2;
									EventoTextoLog("		  Daño del arma duplicado por el Miometro de Triple Fuerza." + Environment.NewLine);
								}
								EventoTextoLog("		  > " + pupa + " Puntos de Daño en " + pm + " al Jugador " + jugadorObjetivo + "." +
									Environment.NewLine);
								// Normal damage: armour first, then structure, with any excess
								// moving inward.
								quitaPuntosLocalizacion(jugadorObjetivo,ad,pm,pupa,false);
								// Accumulated per turn. Reaching 20 adds +1 to this mech's
								// piloting checks at the end of the phase.
								vectorEstados[jugadorObjetivo].puntosPupaDirectosTurno+=pupa;
								// Any head hit also gives the pilot one wound.
								if(pm==partesMech.CAB)
									heridasMechWarrior(jugadorObjetivo,1);
							}
							else {			// No impactó
								if(configJuego.ChequeosPilotaje && ie.Nombre=="Pierna")
									vectorEstados[Jugador].numChequeosAtaqueFisico++;
								EventoTextoLog("		  El ataque no impactó al Jugador " + jugadorObjetivo + 
									" (Tirada: " + tirada + ", Tirada necesaria para impactar: "+
									vectorEstados[Jugador].AtaqueFisicoTurno.vectorTiradasImpactarMech[i] + ")." +
									 Environment.NewLine);
							}
						}
						// A hex attack has no to-hit roll: it is always logged as a hit and only
						// matters when the hex holds a standing building or bunker.
						if(vectorEstados[Jugador].AtaqueFisicoTurno.vectorTipoObjetivos[i]==tipoObjetivo.Hexagono)
						{	// Ataque al hexágono adyacente
							int fil=vectorEstados[Jugador].AtaqueFisicoTurno.vectorObjetivos[i].X;
							int col=vectorEstados[Jugador].AtaqueFisicoTurno.vectorObjetivos[i].Y;
							int tirada=generador.Next(1,7)+generador.Next(1,7);
							// Hex label: column then row, each 1-based and padded to two digits.
							// Column 4, row 11 gives "05" + "12" = "0512".
							string strHex= "";
							if(col<9) strHex+="0";
							strHex+=System.Convert.ToString(col+1);
							if(fil<9) strHex+="0";
							strHex+=System.Convert.ToString(fil+1);
							EventoTextoLog("		  ¡¡El ataque impactó!! al hexágono " + strHex + " (Hexágono adyacente)." + Environment.NewLine);
							// A building that has already collapsed takes no further damage.
							if(!mapaJuego.MapaHex[fil,col].edificioDerrumbado)
							{
								if(mapaJuego.MapaHex[fil,col].Objeto==tipoObjeto.EdificioLigero ||
									mapaJuego.MapaHex[fil,col].Objeto==tipoObjeto.EdificioMedio ||
									mapaJuego.MapaHex[fil,col].Objeto==tipoObjeto.EdificioPesado ||
									mapaJuego.MapaHex[fil,col].Objeto==tipoObjeto.EdificioReforzado ||
									mapaJuego.MapaHex[fil,col].Objeto==tipoObjeto.Bunker)
								{
									// Same limb scaling as for mechs.
									int pupa=ie.Pupa;	//Armamento
									if(ie.Nombre=="Puño") {
										if(ie.Loc==(int)partesMech.BI)
											pupa=(int)(pupa*vectorEstados[Jugador].modPupaPunetazosI);
										else if(ie.Loc==(int)partesMech.BD)
											pupa=(int)(pupa*vectorEstados[Jugador].modPupaPunetazosD);
									}
									else if(ie.Nombre=="Pierna") {
										if(ie.Loc==(int)partesMech.PI)
											pupa=(int)(pupa*vectorEstados[Jugador].modPupaPatadasI);
										else if(ie.Loc==(int)partesMech.PD)
											pupa=(int)(pupa*vectorEstados[Jugador].modPupaPatadasD);
									}
									EventoTextoLog("		  > " + pupa +
										" Puntos de Daño en el edificio del hexágono " +
										strHex + "." + Environment.NewLine);
									// Building damage only counts when collapse is enabled. The
									// construction factor is clamped at 0 before derrumbarEdificio
									// runs, and the hex is repainted either way.
									if(configJuego.DerrumbarEdificios) {
										mapaJuego.MapaHex[fil,col].FCEdificio-=pupa;
										if(mapaJuego.MapaHex[fil,col].FCEdificio<=0) {
											mapaJuego.MapaHex[fil,col].FCEdificio=0;
											derrumbarEdificio(fil,col);
										}
										EventoHexagonoModificado(fil,col);	// Repinta el hexágono del edificio
									}
								}
							}
						}
						// Garrote inservible
						if(ie.Nombre=="Garrote" && vectorEstados[Jugador].tipoGarrote==1) {
							vectorEstados[Jugador].conGarrote=false;
							EventoTextoLog("		  >> Garrote inservible." + Environment.NewLine);
						}
					}
				}
			}
			// Recursion gives one stack frame per player, in vectorNumerosJugador order.
			if(indiceJugador<(numJugadores-1)) {
				indiceJugador++;
				resolverAtaqueFisicoJugador();
			}
			else {	//Sistema de FAST o solicitarFinalTurno
				// Refreshes the state and health panels, skipping entries whose ultimoTurno is -1.
				for(int j=0;j<numJugadores;j++)
					if(vectorEstados[j].ultimoTurno!=-1){
						EventoEstadoMechModificado(j,ref vectorEstados[j]);
						EventoVidaMechModificada(j,ref vectorEstados[j]);
					}
				// One or no operative mech left ends the game, and no piloting checks or later
				// phases run.
				if(jugadoresOperativos<=1)
					terminarJuego();
				else {
					// Each operative, standing mech makes one check per owed physical-attack
					// check. Example: modChequeosGeneral 3 after a gyro hit, plus 1 for 22 damage
					// this turn, gives a modifier of 4; with piloting skill 5 the roll must reach
					// 9.
					if(configJuego.ChequeosPilotaje) {
						for(int j=0;j<numJugadores;j++)
							if(vectorEstados[j].mechOperativo && !vectorEstados[j].enSuelo) {
								int mod=vectorEstados[j].modChequeosGeneral;
								if(vectorEstados[j].puntosPupaDirectosTurno >= 20 &&
									configJuego.ChequeosPupa) 
									mod++;
								for (int k=0;k<vectorEstados[j].numChequeosAtaqueFisico;k++)
									chequeoDePilotaje(j,mod,vectorEstados[j].filaMapa,vectorEstados[j].columnaMapa);
							}
					}
					for(int j=0;j<numJugadores;j++)
						EventoActualizarFormulario(j, ref vectorEstados[j]);
					//Paso del sistema de FAST a las fases de calor y final de turno
					indiceJugador=0;
					pintarMechsMapa();
					// The heat phase runs only when enabled; otherwise play goes straight to the
					// end-of-turn phase.
					if(configJuego.FaseCalor)
						faseCalorJugador();
					else faseFinalTurnoJugador();
				}
			}
		}
		/// <summary>
		/// Punch location table for a 1d6 roll. A 6 hits the head from every angle, and the side
		/// tables lean towards that side's torso and arm. Rear attacks use the rear torso armour
		/// entries (TIa, TCa, TDa). A roll outside 1..6 or an unlisted angle leaves the left arm.
		/// </summary>
		private partesMech calculaParteImpactoPunetazo(anguloDisparo direccion, int tiradaLocalizacion)
		{
			partesMech pm=partesMech.BI;
			switch(direccion) {
				case anguloDisparo.Izquierdo:
					if(tiradaLocalizacion>=1 && tiradaLocalizacion<=2)
						pm=partesMech.TI;
					else if(tiradaLocalizacion==3)
						pm=partesMech.TC;
					else if(tiradaLocalizacion>=4 && tiradaLocalizacion<=5)
						pm=partesMech.BI;
					else if(tiradaLocalizacion==6)
						pm=partesMech.CAB;
					break;
				case anguloDisparo.Frontal:
					if(tiradaLocalizacion==1)
						pm=partesMech.BI;
					else if(tiradaLocalizacion==2)
						pm=partesMech.TI;
					else if(tiradaLocalizacion==3)
						pm=partesMech.TC;
					else if(tiradaLocalizacion==4)
						pm=partesMech.TD;
					else if(tiradaLocalizacion==5)
						pm=partesMech.BD;
					else if(tiradaLocalizacion==6)
						pm=partesMech.CAB;
					break;
				case anguloDisparo.Posterior:
					if(tiradaLocalizacion==1)
						pm=partesMech.BI;
					else if(tiradaLocalizacion==2)
						pm=partesMech.TIa;
					else if(tiradaLocalizacion==3)
						pm=partesMech.TCa;
					else if(tiradaLocalizacion==4)
						pm=partesMech.TDa;
					else if(tiradaLocalizacion==5)
						pm=partesMech.BD;
					else if(tiradaLocalizacion==6)
						pm=partesMech.CAB;
					break;
				case anguloDisparo.Derecho:
					if(tiradaLocalizacion>=1 && tiradaLocalizacion<=2)
						pm=partesMech.TD;
					else if(tiradaLocalizacion==3)
						pm=partesMech.TC;
					else if(tiradaLocalizacion>=4 && tiradaLocalizacion<=5)
						pm=partesMech.BD;
					else if(tiradaLocalizacion==6)
						pm=partesMech.CAB;
					break;
				}
			return pm;
		}
		/// <summary>
		/// Kick location table: a side attack always hits the leg on that side, and a front or rear
		/// attack hits the left leg on 1-3 and the right leg on 4-6.
		/// </summary>
		private partesMech calculaParteImpactoPatada(anguloDisparo direccion, int tiradaLocalizacion)
		{
			partesMech pm=partesMech.PI;
			switch(direccion) {
				case anguloDisparo.Izquierdo:
					pm=partesMech.PI;
					break;
				case anguloDisparo.Frontal:
					if(tiradaLocalizacion>=1 && tiradaLocalizacion<=3)
						pm=partesMech.PI;
					else
						pm=partesMech.PD;
					break;
				case anguloDisparo.Posterior:
					if(tiradaLocalizacion>=1 && tiradaLocalizacion<=3)
						pm=partesMech.PI;
					else
						pm=partesMech.PD;
					break;
				case anguloDisparo.Derecho:
					pm=partesMech.PD;
					break;
				}
			return pm;
		}
		/// <summary>
		/// Rolls whether an attack sets hex (fila, columna) on fire. Without special ammunition, a
		/// hex with nothing, rubble or a collapsed building cannot burn.
		/// </summary>
		private void posibleIncendio(int fila, int columna, InfoEquipo arma, InfoEquipo municion) {
			if(!configJuego.Incendios)
				return;
			// Incendiary and Inferno ammunition skip the "nothing to burn" test, so they can
			// ignite an empty hex.
			if(!(municion!=null && (municion.MunEspecial=="Incendiario" || municion.MunEspecial=="Inferno"))){
				if(mapaJuego.MapaHex[fila,columna].Objeto==tipoObjeto.Nada ||
					mapaJuego.MapaHex[fila,columna].Objeto==tipoObjeto.Escombros ||
					mapaJuego.MapaHex[fila,columna].edificioDerrumbado)
					return;
				}
			int modificador=0;
			// Inferno ammunition leaves the target at 0. Any 2d6 roll (minimum 2) reaches it, so
			// the hex always ignites.
			if(municion!=null && municion.MunEspecial=="Inferno") {
				modificador=0;
			}
			else {
				// These named weapons and Narc/AMS equipment never start fires. The check does not
				// apply to Inferno ammunition but does apply to Incendiary.
				if(arma.Nombre=="Láser Ligero" || arma.Nombre=="Láser Ligero AE" || arma.Nombre=="Láser Ligero de Impulsos"
					|| arma.Nombre=="Rifle Gauss" || arma.Nombre=="Rifle Gauss Ligero" || arma.Nombre=="AMCA 2"
					|| arma.Nombre=="AMCA 2 OS" || arma.Nombre=="AMCA 2 Focal" || arma.Nombre=="AMCA 2 Focal OS"
					||arma.Especial=="Narc" || arma.Especial=="AMS")
					return;
				// Base target number by weapon: flamer 4, energy 5, ballistic 7, missiles 7 (5
				// with incendiary ammunition).
				if(arma.Nombre=="Lanzallamas")
					modificador=4;
				else if(arma.TipoArma=="Energía")
					modificador=5;
				else if(arma.TipoArma=="Balística")
					modificador=7;
				else if(arma.TipoArma=="Misiles")
					if(municion.MunEspecial=="Incendiario")
						modificador=5;
					else modificador=7;
				// Sturdier buildings are harder to ignite: medium +1, heavy +2, reinforced or
				// bunker +3. A ballistic shot into a heavy building needs 2d6 of 9 or more.
				if(mapaJuego.MapaHex[fila,columna].Objeto==tipoObjeto.EdificioMedio)
					modificador++;
				else if(mapaJuego.MapaHex[fila,columna].Objeto==tipoObjeto.EdificioPesado)
					modificador+=2;
				else if(mapaJuego.MapaHex[fila,columna].Objeto==tipoObjeto.EdificioReforzado ||
					mapaJuego.MapaHex[fila,columna].Objeto==tipoObjeto.Bunker)
					modificador+=3;
			}
			int tirada=generador.Next(1,7)+generador.Next(1,7);
			if(tirada >= modificador) {
				string strHex= "";
				if(columna<9)
					strHex+="0";
				strHex+=System.Convert.ToString(columna+1);
				if(fila<9)
					strHex+="0";
				strHex+=System.Convert.ToString(fila+1);
				// A hex already burning is not added again, so listaFuego holds at most one entry
				// per hex from here. The entry records the turn it started and whether it was
				// incendiary.
				if(!mapaJuego.MapaHex[fila,columna].ConFuego) {
					mapaJuego.MapaHex[fila,columna].ConFuego=true;
					if(municion!=null)
						if(municion.MunEspecial=="Inferno" || municion.MunEspecial=="Incendiario")
							listaFuego.Add(new DatosFuego(fila,columna,Turno,"Incendiario"));
						else
							listaFuego.Add(new DatosFuego(fila,columna,Turno,"Normal"));
					else
						listaFuego.Add(new DatosFuego(fila,columna,Turno,"Normal"));
					EventoHexagonoModificado(fila,columna);	// Repinta el hexágono del edificio
					EventoPintarHexagono(fila,columna);	// Repinta el hexágono del fuego
					EventoTextoLog("\t\t  >>> Hexágono " + strHex + " incendiado." + Environment.NewLine);
				}
			}
		}
		/// <summary>
		/// Adds wounds to the pilot. At 6 or more the pilot dies and the mech stops being
		/// operative. The mechOperativo test stops the operative count from dropping twice for the
		/// same mech.
		/// </summary>
		private void heridasMechWarrior(int jugadorObjetivo,int numHeridas) {
			vectorEstados[jugadorObjetivo].mechWarrior.heridas+=numHeridas;
			EventoTextoLog("		  >> " + numHeridas +" puntos de heridas al MechWarrior del Jugador " +
				jugadorObjetivo + "." + Environment.NewLine);
			if(vectorEstados[jugadorObjetivo].mechWarrior.heridas>=6) {
				if(vectorEstados[jugadorObjetivo].mechOperativo)
					jugadoresOperativos--;
				vectorEstados[jugadorObjetivo].mechOperativo=false;
				EventoTextoLog("\t\t  >>> MechWarrior del Jugador " + jugadorObjetivo + " MUERTO." + Environment.NewLine);
			}
			else if(vectorEstados[jugadorObjetivo].mechWarrior.consciente){
				int tirada=generador.Next(1,7)+generador.Next(1,7);
				int tiradaNec=0;
				if(vectorEstados[jugadorObjetivo].mechWarrior.heridas==4)
					tiradaNec=10;
				else
					tiradaNec=(vectorEstados[jugadorObjetivo].mechWarrior.heridas*2)+1;
				if(tirada<tiradaNec) {
					vectorEstados[jugadorObjetivo].mechWarrior.consciente=false;
					EventoTextoLog("\t\t  >>> MechWarrior del Jugador " + jugadorObjetivo +
					   " inconsciente." + Environment.NewLine);
				}
			}
		}
		/// <summary>
		/// Collapses the building on a hex and applies the fall to any operative mech standing in
		/// it. Does nothing when collapses are disabled.
		/// </summary>
		private void derrumbarEdificio(int fila, int columna) {
			if(!configJuego.DerrumbarEdificios)
				return;
			mapaJuego.MapaHex[fila,columna].edificioDerrumbado=true;
			// The level is read before being zeroed, because it sets both the fall damage and the
			// pilot's roll.
			int nivel=mapaJuego.MapaHex[fila,columna].Nivel;
			mapaJuego.MapaHex[fila,columna].Nivel=0;
			EventoHexagonoModificado(fila,columna);	// Repinta el hexágono del edificio
			EventoPintarHexagono(fila,columna);	// Repinta el hexágono del fuego (si lo hubiera)
			// Si hubiera algún mech en él, lo derriba, produce impactos en él y puede herir al MechWarrior
			int jugadorObjetivo=-1;
			// Only the first operative mech found on the hex is affected.
			for(int j=0;j<vectorEstados.Length&&jugadorObjetivo==-1;j++)
				if(vectorEstados[j].mechOperativo && vectorEstados[j].filaMapa==
				   fila && vectorEstados[j].columnaMapa==columna)
					jugadorObjetivo=j;
			if(jugadorObjetivo!=-1) {
				EventoTextoLog("\t\t>>> EL MECH " + jugadorObjetivo + " HA CAIDO AL SUELO." +
				   Environment.NewLine);
				vectorEstados[jugadorObjetivo].enSuelo=true;
				// 1d6 sets the new facing and the side that takes the damage: 1 front (no turn), 2
				// and 3 right (+1, +2), 4 rear (+3), 5 and 6 left (+5, +4), all modulo 6.
				int tlp=generador.Next(1,7);
				anguloDisparo ad=anguloDisparo.Frontal;
				switch(tlp) {
					case 2:
						vectorEstados[jugadorObjetivo].ladoHex=(vectorEstados[jugadorObjetivo].ladoHex+1)%6;
						ad=anguloDisparo.Derecho;
						break;
					case 3:
						vectorEstados[jugadorObjetivo].ladoHex=(vectorEstados[jugadorObjetivo].ladoHex+2)%6;
						ad=anguloDisparo.Derecho;
						break;
					case 4:
						vectorEstados[jugadorObjetivo].ladoHex=(vectorEstados[jugadorObjetivo].ladoHex+3)%6;
						ad=anguloDisparo.Posterior;
						break;
					case 5:
						vectorEstados[jugadorObjetivo].ladoHex=(vectorEstados[jugadorObjetivo].ladoHex+5)%6;
						ad=anguloDisparo.Izquierdo;
						break;
					case 6:
						vectorEstados[jugadorObjetivo].ladoHex=(vectorEstados[jugadorObjetivo].ladoHex+4)%6;
						ad=anguloDisparo.Izquierdo;
						break;
					}
				// After the fall the torso faces the same way as the legs.
				vectorEstados[jugadorObjetivo].ladoTorso=vectorEstados[jugadorObjetivo].ladoHex;
				// Damage is tonnage/10 rounded up, times (level + 1). A 55-ton mech from level 2
				// takes 6*3 = 18 points.
				int tons=vectorEstados[jugadorObjetivo].mech.Tons/10;
				if(vectorEstados[jugadorObjetivo].mech.Tons%10!=0)
					tons++;
				int numImpactos=tons*(nivel+1);
				// Damage lands in groups of 5, each with its own 2d6 location roll: 18 points
				// become 5, 5, 5 and 3. The loop stops early once the mech is destroyed. A
				// location roll of 2 also allows a critical check.
				for(int k=0;k<numImpactos && vectorEstados[jugadorObjetivo].mechOperativo;k+=5) {
					int tlpm=generador.Next(1,7)+generador.Next(1,7);
					partesMech pm=calculaParteImpactoArma(ad,tlpm);
					int detdaño=0;
					if((numImpactos-k)>=5)
						detdaño=5;
					else
						detdaño=numImpactos-k;
					quitaPuntosLocalizacion(jugadorObjetivo,ad,pm,detdaño,false);
					if(tlpm==2 && configJuego.ImpactosCriticos)
						posibleImpactoCritico(pm,jugadorObjetivo);
				}
				// The pilot takes one wound when 2d6 comes in below piloting skill + building
				// level.
				int tirada=generador.Next(1,7)+generador.Next(1,7);
				if(tirada<(vectorEstados[jugadorObjetivo].mechWarrior.habilidadPilotaje+nivel))
					heridasMechWarrior(jugadorObjetivo,1);
			}
		}
		/// <summary>
		/// Cluster table: how many of a volley's missiles hit, from its size and a 2d6 roll. For
		/// example, 10 missiles with a roll of 7 give 6 hits. Sizes not listed return 0.
		/// </summary>
		private int calculaImpactosMisiles(int misilesDisparados, int tiradaMisiles)
		{	// Provoca el impacto de los misiles teniendo en cuenta los disparados y la tirada
			int impacts=0;
			switch(misilesDisparados) {
				case 2:
					if(tiradaMisiles>=2 && tiradaMisiles <=7)
						impacts=1;
					else
						impacts=2;
					break;
				case 3:
					if(tiradaMisiles>=2 && tiradaMisiles <=4)
						impacts=1;
					else if(tiradaMisiles>=5 && tiradaMisiles <=9)
						impacts=2;
					else
						impacts=3;
					break;
				case 4:
					if(tiradaMisiles==2)
						impacts=1;
					else if(tiradaMisiles>=3 && tiradaMisiles <=6)
						impacts=2;
					else if(tiradaMisiles>=7 && tiradaMisiles <=10)
						impacts=3;
					else
						impacts=4;
					break;
				case 5:
					if(tiradaMisiles==2)
						impacts=1;
					else if(tiradaMisiles>=3 && tiradaMisiles <=4)
						impacts=2;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts=3;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=4;
					else
						impacts=5;
					break;
				case 6:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts=2;
					else if(tiradaMisiles>=4 && tiradaMisiles <=5)
						impacts=3;
					else if(tiradaMisiles>=6 && tiradaMisiles <=8)
						impacts=4;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=5;
					else
						impacts=6;
					break;
				case 9:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts=3;
					else if(tiradaMisiles==4)
						impacts=4;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts=5;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=7;
					else
						impacts=9;
					break;
				case 10:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts=3;
					else if(tiradaMisiles==4)
						impacts=4;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts=6;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=8;
					else
						impacts=10;
					break;
				case 12:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts=4;
					else if(tiradaMisiles==4)
						impacts=5;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts=8;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=10;
					else
						impacts=12;
					break;
				case 15:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts=5;
					else if(tiradaMisiles==4)
						impacts=6;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts=9;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=12;
					else
						impacts=15;
					break;
				case 20:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts=6;
					else if(tiradaMisiles==4)
						impacts=9;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts=12;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts=16;
					else
						impacts=20;
					break;
				}
			return impacts;
		}
		/// <summary>
		/// Overload for 30 and 40 missile volleys, rolled as two halves with separate 2d6 rolls.
		/// Each half uses the 15 or 20 row of the main table, and the results are added: 40
		/// missiles with rolls 3 and 11 give 6 + 20 = 26 hits. Any other size returns 0.
		/// </summary>
		private int calculaImpactosMisiles(int misilesDisparados, int tiradaMisiles,int tiradaMisilesSec)
		{	// Provoca el impacto de los misiles de la batería de fuego secundaria
			int impacts=0;
			switch(misilesDisparados) {
				case 30:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts+=5;
					else if(tiradaMisiles==4)
						impacts+=6;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts+=9;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts+=12;
					else
						impacts+=15;
					break;
				case 40:
					if(tiradaMisiles>=2 && tiradaMisiles <=3)
						impacts+=6;
					else if(tiradaMisiles==4)
						impacts+=9;
					else if(tiradaMisiles>=5 && tiradaMisiles <=8)
						impacts+=12;
					else if(tiradaMisiles>=9 && tiradaMisiles <=10)
						impacts+=16;
					else
						impacts+=20;
					break;
				}
			switch(misilesDisparados) {
				case 30:
					if(tiradaMisilesSec>=2 && tiradaMisilesSec <=3)
						impacts+=5;
					else if(tiradaMisilesSec==4)
						impacts+=6;
					else if(tiradaMisilesSec>=5 && tiradaMisilesSec <=8)
						impacts+=9;
					else if(tiradaMisilesSec>=9 && tiradaMisilesSec <=10)
						impacts+=12;
					else
						impacts+=15;
					break;
				case 40:
					if(tiradaMisilesSec>=2 && tiradaMisilesSec <=3)
						impacts+=6;
					else if(tiradaMisilesSec==4)
						impacts+=9;
					else if(tiradaMisilesSec>=5 && tiradaMisilesSec <=8)
						impacts+=12;
					else if(tiradaMisilesSec>=9 && tiradaMisilesSec <=10)
						impacts+=16;
					else
						impacts+=20;
					break;
				}
			return impacts;
		}
		/// <summary>
		/// Returns true when the check passes or checks are disabled. The needed roll is piloting
		/// skill + modificador, so skill 5 with +3 needs 8 on 2d6.
		/// </summary>
		private bool chequeoDePilotaje(int jugadorObjetivo, int modificador, int filCaida, int colCaida)
		{
			if(!configJuego.ChequeosPilotaje)
				return true;
			int tiradaNec=vectorEstados[jugadorObjetivo].mechWarrior.habilidadPilotaje+modificador;
			int tirada=generador.Next(1,7)+generador.Next(1,7);
			// A shut-down mech fails whatever the roll. Only a standing mech falls, on the given
			// hex, but a prone one still returns false.
			if(tirada<tiradaNec || vectorEstados[jugadorObjetivo].mechDesconectado) {
				if(vectorEstados[jugadorObjetivo].enSuelo==false)
					caidaMech(jugadorObjetivo,filCaida,colCaida);
				return false;
			}
			else return true;
		}
		// Flitra los impactos críticos teniendo en cuenta la parte del mech impactada y los slots ocupados, ya destruidos
		// o sin espacios crítcos para impactar.
		private void posibleImpactoCritico(partesMech pm, int jugadorObjetivo)
		{
			// Rear torso hits check criticals on the matching front torso, because they share
			// slots and structure.
			if(!configJuego.ImpactosCriticos)
				return;
			// Impactos en partes traseras son convertidos en delanteras
			if(pm==partesMech.TCa) pm=partesMech.TC;
			else if(pm==partesMech.TIa) pm=partesMech.TI;
			else if(pm==partesMech.TDa) pm=partesMech.TD;
			// Selecciona otra parte del mech si la que se le indica no está operativa
			// Además se puede llevar un impacto crítico de una parte superior a la que
			// ha sido impactada, si la parte indicada por el ataque no lo admite
			int numPM=(int)pm;
			// A destroyed location passes the check inward: arm or leg to its side torso, side
			// torso to the centre torso.
			if(vectorEstados[jugadorObjetivo].parteMechOperativa[numPM]==false)
				while(vectorEstados[jugadorObjetivo].parteMechOperativa[numPM]==false
				      && pm!=partesMech.TC) {
					switch(pm) {
						case partesMech.BI:
						case partesMech.PI:
							pm=partesMech.TI;
							break;
						case partesMech.PD:
						case partesMech.BD:
							pm=partesMech.TD;
							break;
						case partesMech.TI:
						case partesMech.TD:
							pm=partesMech.TC;
							break;
						}
					numPM=(int)pm;
					}
			// Selecciona el número de impactos que debe recibir la parte 
			int tirada=generador.Next(1,7)+generador.Next(1,7);
			int numImp=0;
			if(tirada<8)
				return;
			else if(tirada<10)
				numImp=1;
			else if(tirada<12)
				numImp=2;
			else {
				switch(pm) {
					case partesMech.TC:
					case partesMech.TI:
					case partesMech.TD:
					case partesMech.TDa:
					case partesMech.TIa:
						numImp=3;
						break;
					default:
						EventoTextoLog("\t\t  >>> IMPACTO CRÍTICO en " + pm + ". " +
						   pm + " destruida." + Environment.NewLine);
						// A blown-off location is handled here directly, without destruirParte:
						// slots marked hit, armour and structure zeroed, and Narc marks cleared.
						vectorEstados[jugadorObjetivo].parteMechOperativa[numPM]=false;
						// Anula, para todos los jugadores, las marcas de Narc e iNarc sobre la parte destruida
						for(int k=0;k<numJugadores;k++) {
							vectorEstados[k].parteConNarcTurnoJugador[jugadorObjetivo,numPM]=Int32.MaxValue;
							vectorEstados[k].parteConiNarcTurnoJugador[jugadorObjetivo,numPM]=Int32.MaxValue;
							}
						// Losing the head destroys the mech here, lowering the operative count
						// directly.
						if(pm==partesMech.CAB) {	// Tapado de slots de la cabeza
							for(int k=0;k<vectorEstados[jugadorObjetivo].mech.Slots[numPM].Length;k++)
								vectorEstados[jugadorObjetivo].mech.Slots[numPM][k].Impactado=true;
							// Vaciado de blindaje y EI
							vectorEstados[jugadorObjetivo].mech.Blindaje[numPM]=0;
							vectorEstados[jugadorObjetivo].mech.EstructuraInterna[numPM]=0;
							vectorEstados[jugadorObjetivo].mechOperativo=false;
							jugadoresOperativos--;
							EventoTextoLog("\t\t  >>> ¡¡ MECH DEL JUGADOR " + jugadorObjetivo +
							   " DESTRUIDO!!" + Environment.NewLine);
						}
						else{	// Tapado de slots de la parte impactada
							for(int k=0;k<vectorEstados[jugadorObjetivo].mech.Slots[numPM].Length;k++)
								vectorEstados[jugadorObjetivo].mech.Slots[numPM][k].Impactado=true;
							// Vaciado de blindaje y EI
							vectorEstados[jugadorObjetivo].mech.Blindaje[numPM]=0;
							vectorEstados[jugadorObjetivo].mech.EstructuraInterna[numPM]=0;
							// Bajado a suelo si fuera necesario
							amputarMiembro(jugadorObjetivo,pm);
						}
						return;
				}
			}
			// Busca que para la parte impactada críticamente hayan suficientes slots libres,
			// y si no es así, mueve el impacto a otra parte del mech
			int numSlotsLibres=0;
			// Counts slots that can still take a critical, using the same filter as
			// impactoCritico. With none, the critical moves inward until a location with slots is
			// found or the centre torso is reached.
			do {
				for(int i=0;i<vectorEstados[jugadorObjetivo].mech.Slots[numPM].Length;i++)
					if(vectorEstados[jugadorObjetivo].mech.Slots[numPM][i].Impactado==false &&
						vectorEstados[jugadorObjetivo].mech.Slots[numPM][i].Clase!=claseSlot.NADA &&
						vectorEstados[jugadorObjetivo].mech.Slots[numPM][i].Clase!=claseSlot.ARMADURA &&
						vectorEstados[jugadorObjetivo].mech.Slots[numPM][i].Nombre != "DACM" &&
					    vectorEstados[jugadorObjetivo].mech.Slots[numPM][i].Nombre != "Miómetro Triple Fuerza")
						numSlotsLibres++;
				if(numSlotsLibres==0) {	//Si no hay slots libres, cambia de parte del mech
					switch(pm) {
						case partesMech.BI:
						case partesMech.PI:
							pm=partesMech.TI;
							break;
						case partesMech.PD:
						case partesMech.BD:
							pm=partesMech.TD;
							break;
						case partesMech.TI:
						case partesMech.TD:
							pm=partesMech.TC;
							break;
						}
					numPM=(int)pm;
					}
			} while(numSlotsLibres==0 && pm!=partesMech.TC);
			// Si, aún tras elegir una parte con slots, éstos son menores que el número de impactos
			// críticos concedidos a la parte, el número es igual al número de slots
			for(int i=0;i<numImp && (i<numSlotsLibres || pm==partesMech.TC);i++)
				impactoCritico(pm,jugadorObjetivo);
		}
		// Quita los puntos de daño del blindaje de la parte impactada y los que sobran de su estructura interna
		// (directo: sin pasar por el blindaje, como en las explosiones de munición). Si la parte queda destruida,
		// o ya lo estaba, los puntos que quedan pasan a la parte interior.
		private void quitaPuntosLocalizacion(int jugadorObjetivo, anguloDisparo angulo, partesMech parte, int puntos, bool directo) {
			// The loop runs until the points are used up or the mech stops being operative, which
			// can happen through destruirParte or the mechDestruido it calls.
			EstadoMech estado=vectorEstados[jugadorObjetivo];
			while(puntos>0 && estado.mechOperativo) {
				// Las partes traseras tienen su blindaje, pero la estructura interna es la de la parte delantera
				partesMech loc=parte;
				// Rear armour entries are used for the armour, but structure and the operative
				// flag come from the matching front torso.
				if(parte==partesMech.TIa) loc=partesMech.TI;
				else if(parte==partesMech.TDa) loc=partesMech.TD;
				else if(parte==partesMech.TCa) loc=partesMech.TC;
				int numLoc=(int)loc;
				if(estado.parteMechOperativa[numLoc]) {
					if(!directo) {
						// Armour absorbs what it can. Example: 12 points on an arm with 4 armour
						// and 5 structure: 4 go to armour, 5 to structure, the arm is destroyed
						// and the remaining 3 move to the side torso.
						int pupaBlindaje=Math.Min(puntos,estado.mech.Blindaje[(int)parte]);
						estado.mech.Blindaje[(int)parte]-=pupaBlindaje;
						puntos-=pupaBlindaje;
					}
					int pupaEstructura=Math.Min(puntos,estado.mech.EstructuraInterna[numLoc]);
					estado.mech.EstructuraInterna[numLoc]-=pupaEstructura;
					puntos-=pupaEstructura;
					// When structure survives, every point has been absorbed, so the method
					// returns. A critical check is made only when structure actually took damage.
					if(estado.mech.EstructuraInterna[numLoc]>0) {
						if(pupaEstructura>0 && configJuego.ImpactosCriticos)
							posibleImpactoCritico(loc,jugadorObjetivo);
						return;
					}
					destruirParte(jugadorObjetivo,loc);
				}
				// Traspaso del daño a la parte interior
				if(loc==partesMech.BI || loc==partesMech.PI)
					loc=partesMech.TI;
				else if(loc==partesMech.BD || loc==partesMech.PD)
					loc=partesMech.TD;
				else if(loc==partesMech.TI || loc==partesMech.TD)
					loc=partesMech.TC;
				else
					return;	// Sin TC o sin CAB el mech ya está destruido
				parte=loc;
				// Damage from behind stays on the rear armour as it moves inward into a torso.
				if(angulo==anguloDisparo.Posterior)
					parte=(loc==partesMech.TC) ? partesMech.TCa : ((loc==partesMech.TI) ? partesMech.TIa : partesMech.TDa);
			}
		}
		// Destruye una parte del mech: un brazo o una pierna se amputan, un torso lateral se lleva su brazo,
		// y sin TC o sin CAB el mech queda destruido
		private void destruirParte(int jugadorObjetivo, partesMech pm) {
			// The front torsos also zero their rear armour entry and mark it as not operative. The
			// rear index is worked out for every part but used only for the three torsos.
			EstadoMech estado=vectorEstados[jugadorObjetivo];
			int numPM=(int)pm;
			EventoTextoLog("\t\t  >>> " + pm + " destruida." + Environment.NewLine);
			estado.parteMechOperativa[numPM]=false;
			for(int k=0;k<estado.mech.Slots[numPM].Length;k++)
				estado.mech.Slots[numPM][k].Impactado=true;
			estado.mech.Blindaje[numPM]=0;
			estado.mech.EstructuraInterna[numPM]=0;
			int trasera=(pm==partesMech.TI) ? (int)partesMech.TIa : ((pm==partesMech.TD) ? (int)partesMech.TDa : (int)partesMech.TCa);
			if(pm==partesMech.TI || pm==partesMech.TD || pm==partesMech.TC) {
				estado.parteMechOperativa[trasera]=false;
				estado.mech.Blindaje[trasera]=0;
			}
			// Anula, para todos los jugadores, las marcas de Narc e iNarc sobre la parte destruida
			for(int k=0;k<numJugadores;k++) {
				// Int32.MaxValue is what a cleared Narc/iNarc mark on this location holds, for
				// every other player.
				vectorEstados[k].parteConNarcTurnoJugador[jugadorObjetivo,numPM]=Int32.MaxValue;
				vectorEstados[k].parteConiNarcTurnoJugador[jugadorObjetivo,numPM]=Int32.MaxValue;
			}
			// A side torso takes its arm with it, by recursion, only when that arm is still
			// operative. This also keeps the arm's own amputation from running twice.
			if(pm==partesMech.BI || pm==partesMech.BD || pm==partesMech.PI || pm==partesMech.PD)
				amputarMiembro(jugadorObjetivo,pm);
			else if(pm==partesMech.TI && estado.parteMechOperativa[(int)partesMech.BI])
				destruirParte(jugadorObjetivo,partesMech.BI);
			else if(pm==partesMech.TD && estado.parteMechOperativa[(int)partesMech.BD])
				destruirParte(jugadorObjetivo,partesMech.BD);
			else if(pm==partesMech.TC || pm==partesMech.CAB)
				mechDestruido(jugadorObjetivo);
		}
		/// <summary>
		/// Does nothing for a mech that is already out, so the operative count drops once per mech.
		/// </summary>
		private void mechDestruido(int jugadorObjetivo) {
			if(!vectorEstados[jugadorObjetivo].mechOperativo)
				return;
			vectorEstados[jugadorObjetivo].mechOperativo=false;
			jugadoresOperativos--;
			EventoTextoLog("\t\t  >>> ¡¡ MECH DEL JUGADOR " + jugadorObjetivo + " DESTRUIDO!!" + Environment.NewLine);
		}
		// Impacto crítico en un slot al azar de los que puede recibirlo (los que cuenta posibleImpactoCritico),
		// con el efecto del componente impactado
		private void impactoCritico(partesMech pm, int jugadorObjetivo) {
			EstadoMech estado=vectorEstados[jugadorObjetivo];
			int numPM=(int)pm;
			// Only unhit slots that are not empty, not armour, not "DACM" and not the
			// triple-strength myomer can be chosen, the same filter posibleImpactoCritico counts.
			System.Collections.ArrayList libres=new System.Collections.ArrayList();
			for(int i=0;i<estado.mech.Slots[numPM].Length;i++)
				if(estado.mech.Slots[numPM][i].Impactado==false &&
					estado.mech.Slots[numPM][i].Clase!=claseSlot.NADA &&
					estado.mech.Slots[numPM][i].Clase!=claseSlot.ARMADURA &&
					estado.mech.Slots[numPM][i].Nombre != "DACM" &&
					estado.mech.Slots[numPM][i].Nombre != "Miómetro Triple Fuerza")
					libres.Add(i);
			if(libres.Count==0)
				return;
			// One eligible slot is picked uniformly at random.
			int slot=(int)libres[generador.Next(libres.Count)];
			InfoSlot datosSlot=estado.mech.Slots[numPM][slot];
			datosSlot.Impactado=true;
			EventoTextoLog("\t\t  >>> IMPACTO CRÍTICO en el slot nº " + slot + " de " + pm + ": " + datosSlot.Nombre + "." +
				Environment.NewLine);
			EventoImpactoCritico(jugadorObjetivo,numPM,slot);
			if(datosSlot.Clase==claseSlot.ACTUADOR) {
				InfoActuador act=estado.mech.Actuadores[datosSlot.IndiceActuador];
				act.Operativo=false;
				act.Impactos++;
				// Only BI and PI count as left. Any other location, including the torsos, changes
				// the right-side fields.
				bool izquierdo=(pm==partesMech.BI || pm==partesMech.PI);
				bool chequeo=false;
				switch(act.Nombre) {
					case "Cabina":
						// Cockpit hit: 6 wounds, which always kills the pilot through
						// heridasMechWarrior.
						heridasMechWarrior(jugadorObjetivo,6);
						break;
					case "Motores":
						// Three engine hits destroy the mech.
						if(act.Impactos>=3)
							mechDestruido(jugadorObjetivo);
						break;
					case "Giroscopio":
						estado.modChequeosGeneral+=3;
						// Marks entries 1 and 2 of vectorChequeosMovimientos as needing piloting
						// checks. A leg actuator hit only marks entry 2.
						estado.vectorChequeosMovimientos[1]=estado.vectorChequeosMovimientos[2]=true;
						chequeo=true;
						break;
					case "Sensores":
						// The first sensor hit adds +2 to every weapon attack modifier, and any
						// later one stops the mech attacking with weapons.
						if(act.Impactos==1)
							for(int i=0;i<estado.vectorModAtaqueArmas.Length;i++)
								estado.vectorModAtaqueArmas[i]+=2;
						else
							estado.puedeAtacarArmas=false;
						break;
					case "Hombro":
						// vectorModAtaqueArmas is indexed by location here, unlike the sensor
						// case, which changes every entry.
						estado.vectorModAtaqueArmas[numPM]+=4;
						if(izquierdo)
							estado.puedeAtacarPunetazosI=estado.puedeAtacarArmasFisicasI=false;
						else
							estado.puedeAtacarPunetazosD=estado.puedeAtacarArmasFisicasD=false;
						break;
					case "Brazo":
					case "Antebrazo":
						estado.vectorModAtaqueArmas[numPM]+=1;
						estado.modChequeoLevantarse+=1;
						if(izquierdo) {
							estado.modAtacarPunetazosI+=2;
							// Halves the multiplier resolverAtaqueFisicoJugador applies to punch
							// damage from this arm.
							estado.modPupaPunetazosI/=2;
							estado.modAtacarArmasFisicasI+=2;
						}
						else {
							estado.modAtacarPunetazosD+=2;
							estado.modPupaPunetazosD/=2;
							estado.modAtacarArmasFisicasD+=2;
						}
						break;
					case "Mano":
						if(izquierdo) {
							estado.modAtacarPunetazosI+=1;
							estado.puedeAtacarArmasFisicasI=false;
						}
						else {
							estado.modAtacarPunetazosD+=1;
							estado.puedeAtacarArmasFisicasD=false;
						}
						break;
					case "Cadera":
						estado.modChequeosGeneral+=2;
						estado.vectorChequeosMovimientos[1]=estado.vectorChequeosMovimientos[2]=true;
						if(izquierdo)
							estado.puedeAtacarPatadasI=false;
						else
							estado.puedeAtacarPatadasD=false;
						chequeo=true;
						break;
					case "Muslo":
					case "Pierna":
					case "Pie":
						estado.modChequeosGeneral+=1;
						estado.vectorChequeosMovimientos[2]=true;
						// Foot hits add +1 to kick attacks and keep kick damage. Thigh or
						// lower-leg hits add +2 and halve the kick damage multiplier.
						int modPatada=(act.Nombre=="Pie") ? 1 : 2;
						if(izquierdo) {
							estado.modAtacarPatadasI+=modPatada;
							if(act.Nombre!="Pie")
								estado.modPupaPatadasI/=2;
						}
						else {
							estado.modAtacarPatadasD+=modPatada;
							if(act.Nombre!="Pie")
								estado.modPupaPatadasD/=2;
						}
						chequeo=true;
						break;
				}
				// Chequeo de pilotaje al final de la fase de ataque en la que se produce el impacto
				if(chequeo && configJuego.ChequeosPilotaje) {
					// A check owed during the physical attack phase is rolled at the end of that
					// phase in resolverAtaqueFisicoJugador. Any other phase counts it toward the
					// weapon-attack checks.
					if(faseActual==faseJuego.AtaqueFisico)
						estado.numChequeosAtaqueFisico++;
					else
						estado.numChequeosAtaqueArmas++;
				}
			}
			else {
				// IndiceEquipo -1 means the slot has no equipment entry.
				if(datosSlot.IndiceEquipo!=-1) {
					InfoEquipo equipo=estado.mech.Equipo[datosSlot.IndiceEquipo];
					// Whether the item was operative is read before it is switched off, so a
					// second critical on the same ammunition bin cannot explode again.
					bool operativo=equipo.Operativo;
					equipo.Operativo=false;
					// Explosion damage is the per-shot damage times the rounds left. Gauss
					// ammunition never explodes. The damage is direct (it skips armour), starts at
					// the hit location and gives the pilot 2 wounds.
					int numPuntos=datosSlot.pupaMunicion*equipo.Cantidad;
					if(datosSlot.Clase==claseSlot.MUNICION && operativo && numPuntos>0 &&
						datosSlot.Nombre!="M. Rifle Gauss" && datosSlot.Nombre!="M. Rifle Gauss Ligero") {
						EventoTextoLog("\t\t  >>> Explosión de munición en " + pm + ": " + numPuntos + " Puntos de Daño." +
							Environment.NewLine);
						quitaPuntosLocalizacion(jugadorObjetivo,anguloDisparo.Frontal,pm,numPuntos,true);
						heridasMechWarrior(jugadorObjetivo,2);
					}
				}
				// Un radiador o un retroreactor menos (ocupan slots, pero no siempre tienen entrada en el equipo)
				if(datosSlot.Nombre=="Radiador" || datosSlot.Nombre=="Radiador Doble")
					estado.mech.Radiadores--;
				else if(datosSlot.Nombre=="Retroreactor")
					estado.mech.Saltar--;
			}
		}
	}
}
