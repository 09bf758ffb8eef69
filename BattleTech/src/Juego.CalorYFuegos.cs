namespace BattleTech
{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	
	public partial class Juego
	{
        /// <summary>
        /// Knocks the mech down, moves it to the fall hex, turns it at random, and applies falling
        /// damage and a possible pilot wound. Damage grows with the mech's tonnage and the height
        /// dropped.
        /// </summary>
        private void caidaMech(int jugadorObjetivo, 
			int filCaida, int colCaida)
		{
			int i = 0;
			for(i = 0; i < vectorEstados.Length; i++)
			{
				// If any other operative mech stands in the target hex, the mech falls in its own
				// hex instead.
				if((i != jugadorObjetivo) &&
					(vectorEstados[i].mechOperativo) &&
					(vectorEstados[i].filaMapa == filCaida) &&
					(vectorEstados[i].columnaMapa == colCaida))
				{
					// El hexágono lo ocupa por lo menos un mech enemigo.
					// El mech cae en su hexágono.
					filCaida = vectorEstados[jugadorObjetivo].filaMapa;
					colCaida = vectorEstados[jugadorObjetivo].columnaMapa;
				}
			}
			EventoTextoLog.Invoke("\t\t>>> EL MECH " + jugadorObjetivo.ToString() + 
				" HA CAIDO AL SUELO." + Environment.NewLine);
			// Hexágono desde el que cae el mech, antes de moverlo al de caída.
			Hexagono hexDespeje = mapaJuego.MapaHex[
				vectorEstados[jugadorObjetivo].filaMapa, 
				vectorEstados[jugadorObjetivo].columnaMapa];
			// The starting hex must be read before filaMapa and columnaMapa are overwritten.
			// Otherwise hexDespeje would be the landing hex, and the height difference and the
			// water test below would compare a hex with itself.
			vectorEstados[jugadorObjetivo].filaMapa = filCaida;
			vectorEstados[jugadorObjetivo].columnaMapa = colCaida;
			// Acostamos al mech y cambiamos su orientación.
			vectorEstados[jugadorObjetivo].enSuelo = true;
			int valor = generador.Next(1, 7);
			anguloDisparo angImpacto = anguloDisparo.Frontal;
			// A d6 decides the new facing and the side that takes the hits. A 1 keeps the facing
			// and the front side. A 2 or 3 gives the right side, a 4 the rear, and a 5 or 6 the
			// left. The % 6 keeps ladoHex in 0..5, so 4 + 3 becomes 1.
			switch(valor)
			{
				// 1 no cambia el ángulo.
				case 2: // Derecha 1.
					vectorEstados[jugadorObjetivo].ladoHex = 
						(vectorEstados[jugadorObjetivo].ladoHex + 1) % 6;
					angImpacto = anguloDisparo.Derecho;
					break;
				case 3: // Derecha 2.
					vectorEstados[jugadorObjetivo].ladoHex = 
						(vectorEstados[jugadorObjetivo].ladoHex + 2) % 6;
					angImpacto = anguloDisparo.Derecho;
					break;
				case 4: // Derecha 3.
					vectorEstados[jugadorObjetivo].ladoHex = 
						(vectorEstados[jugadorObjetivo].ladoHex + 3) % 6;
					angImpacto = anguloDisparo.Posterior;
					break;
				case 5: // Derecha 5.
					vectorEstados[jugadorObjetivo].ladoHex = 
						(vectorEstados[jugadorObjetivo].ladoHex + 5) % 6;
					angImpacto = anguloDisparo.Izquierdo;
					break;
				case 6: // Derecha 4.
					vectorEstados[jugadorObjetivo].ladoHex = 
						(vectorEstados[jugadorObjetivo].ladoHex + 4) % 6;
					angImpacto = anguloDisparo.Izquierdo;
					break;
			}
			// After a fall the torso points the same way as the legs.
			vectorEstados[jugadorObjetivo].ladoTorso = 
				vectorEstados[jugadorObjetivo].ladoHex;
			// Es posible que el mech termine por encima o por debajo del terreno,
			// dependiendo de la altura del terreno de caída y el de despegue.
			Hexagono hexCaida = mapaJuego.MapaHex[filCaida, colCaida];
			int alturaBase = hexCaida.Nivel;
			// When a mech falls from dry ground into water of level -1 or lower, the drop is
			// measured to the water surface (0), not to the bottom.
			if( (hexDespeje.TerrenoFinal != tipoTerreno.Agua) &&
				(hexCaida.TerrenoFinal == tipoTerreno.Agua) &&
				(hexCaida.Nivel <= -1) )
				// El mech cae sobre agua.
			{
				alturaBase = 0;
			}
			// Calculamos la altura.
			int altura =  (hexDespeje.Nivel - alturaBase);
				// Si es un negativo significa que el mech ha subido,
				// lo cual debe dar puntos de impacto nulos.
			if(altura < 0)
			{
				// Falling onto higher ground does no extra height damage, but the base tonnage
				// points still apply.
				altura = 0;
			}
			// Integer division rounded up: 55 tons gives 6, and 50 tons gives 5.
			int tonsPorPunto = 
				vectorEstados[jugadorObjetivo].mech.Tons / 10;
			if(((vectorEstados[jugadorObjetivo].mech.Tons % 10) != 0))
			{
				tonsPorPunto++;
			}
			// Falling damage is ceil(Tons / 10) for each level fallen plus one. For example, a
			// 55-ton mech falling two levels takes 6 * (2 + 1) = 18 points, and on level ground
			// (altura 0) it still takes 6.
			int numPuntos = tonsPorPunto * (altura + 1);
			if( (hexDespeje.TerrenoFinal != tipoTerreno.Agua) &&
				(hexCaida.TerrenoFinal == tipoTerreno.Agua) &&
				(hexCaida.Nivel <= -1) &&
				(numPuntos % 2 == 0))
			{
				numPuntos /= 2;
			}
			else if( (hexDespeje.TerrenoFinal != tipoTerreno.Agua) &&
				(hexCaida.TerrenoFinal == tipoTerreno.Agua) &&
				(hexCaida.Nivel <= -1) )
			{
				// An odd total is halved rounding up, so 19 points become 10. An even total such
				// as 18 takes the branch above and becomes 9.
				numPuntos = (numPuntos / 2) + 1;
			}
			// Repartimos los puntos entre las distintas localizaciones.
			// Empezamos por el lado del golpe.
			for(i = 0; (i < numPuntos) && (vectorEstados[jugadorObjetivo].mechOperativo); i += 5)
			{
				// Damage goes out in groups of five, and each group gets its own 2d6 location
				// roll. 18 points give 5, 5, 5 and 3. The loop stops early as soon as the mech is
				// no longer operative, so any remaining groups are dropped.
				int tiradaLocalizacion = generador.Next(1, 7) + 
					generador.Next(1, 7);
				partesMech partImpacto = calculaParteImpactoArma(
					angImpacto, tiradaLocalizacion);
				int puntosSustraer = 0;
				if((numPuntos - i) >= 5)
				{
					puntosSustraer = 5;
				}
				else
				{
					puntosSustraer = numPuntos - i;
				}
				quitaPuntosLocalizacion(jugadorObjetivo,
					angImpacto, partImpacto, puntosSustraer, false);
				// Comprobamos si ha habido impacto crítico y repercutimos.
				if((tiradaLocalizacion == 2) && (configJuego.ImpactosCriticos))
				{
					// Only a location roll of exactly 2 can cause a critical.
					posibleImpactoCritico(partImpacto, jugadorObjetivo);
				}
			}
			if(configJuego.ChequeosPilotaje)
			{
				// Comprobamos si es necesario tirada de concusión del piloto.
				int tirada = generador.Next(1, 7) + generador.Next(1, 7);
				// Altura is the clamped value, so every level fallen makes a wound more likely.
				if(tirada < (vectorEstados[jugadorObjetivo].mechWarrior.habilidadPilotaje + altura))
				{
					heridasMechWarrior(jugadorObjetivo, 1);
				}
			}
		}

		/// <summary>
		/// Heat phase for one player. It calls itself once per player through indiceJugador. After
		/// the last player it either ends the game or starts the end-of-turn phase.
		/// </summary>
		private void faseCalorJugador()
		{
			faseActual = faseJuego.Calor;
			if(indiceJugador == 0)
			{
				// Comenzamos la fase de cálculo del calor.
				EventoTextoLog.Invoke("Fase Calor Turno " + Turno + ":" + Environment.NewLine);
			}
			Jugador = vectorNumerosJugador[indiceJugador];
			if(vectorEstados[Jugador].mechOperativo)
			{
				vectorEstados[Jugador].ultimoTurno = Turno;
				vectorEstados[Jugador].ultimaFase = faseActual;
				vectorEstados[Jugador].calorActual +=
					vectorEstados[Jugador].calorMovimiento + 
					vectorEstados[Jugador].calorArmas;
				// Calculamos el calor que se disipa, y restamos al
				// acumulado en el mech.
				int impactosMotor = 0;
				for(int n = 0; n < vectorEstados[Jugador].mech.NumActuadores; n++)
				{
					if(vectorEstados[Jugador].mech.Actuadores[n].Nombre == "Motores")
					{
						impactosMotor = vectorEstados[Jugador].mech.Actuadores[n].Impactos;
					}
				}
				// Each engine hit adds 5 heat, up to two hits. If several actuators are named
				// "Motores", the last one found sets the count.
				if(impactosMotor == 1)
				{
					vectorEstados[Jugador].calorActual += 5;
				}
				else if(impactosMotor == 2)
				{
					vectorEstados[Jugador].calorActual += 10;
				}
				int calorDisipado = 0;
				int eficiencia = 1;
				// A TipoRadiadores of 1 makes every heat sink count double, both in the base
				// capacity and in the water bonus.
				if(vectorEstados[Jugador].mech.TipoRadiadores == 1)
				{
					eficiencia = 2;
				}
				int capacidadDisipacion = 
					vectorEstados[Jugador].mech.Radiadores * eficiencia;
				int hexAgua = 0;
				Hexagono h = mapaJuego.MapaHex[
					vectorEstados[Jugador].filaMapa,
					vectorEstados[Jugador].columnaMapa];
				// Comprobamos si el mech está en el agua (el hexágono en el 
				// que está no debe tener puente).
				if(!h.ConCarretera && (h.TerrenoFinal == tipoTerreno.Agua) &&
					((h.Nivel <= -2) || ((h.Nivel == -1) && h.ConRio)))
				{
					// El agua es profunda, todos los radiadores están disponibles.
					hexAgua += (vectorEstados[Jugador].mech.Radiadores * eficiencia);
				}
				else if(!h.ConCarretera &&
					(((h.TerrenoFinal == tipoTerreno.Agua) && (h.Nivel == -1)) || h.ConRio))
				{
					// El agua es poco profunda, sólo cuentan los radiadores
					// de las piernas.
					for(int r = 0; r < vectorEstados[Jugador].mech.NumEquipo; r++)
					{
						if(vectorEstados[Jugador].mech.Equipo[r].Nombre == "Radiador")
						{
							// In shallow water only heat sinks located in the legs count, at
							// eficiencia each.
							if((vectorEstados[Jugador].mech.Equipo[r].Loc == (int)partesMech.PI) ||
								(vectorEstados[Jugador].mech.Equipo[r].Loc == (int)partesMech.PD))
							{
								hexAgua += eficiencia;
							}
						}
					}
				}
				// Water can add at most 6 points of dissipation. Ten double heat sinks in deep
				// water give 20 + 6 = 26, not 40.
				if(hexAgua > 6)
				{
					capacidadDisipacion += 6;
				}
				else
				{
					capacidadDisipacion += hexAgua;
				}
				if(capacidadDisipacion >= vectorEstados[Jugador].calorActual)
				{
					calorDisipado = vectorEstados[Jugador].calorActual;
					vectorEstados[Jugador].calorActual = 0;
				}
				else
				{
					vectorEstados[Jugador].calorActual -= capacidadDisipacion;
					calorDisipado = capacidadDisipacion;
				}
				EventoTextoLog.Invoke("\t- Jugador " + Jugador.ToString() + ":" + 
					Environment.NewLine);
				// Adding the dissipated heat back gives the total before dissipation, because
				// calorActual has already been reduced.
				EventoTextoLog.Invoke("\t\t  Calor Acumulado: " + 
					(vectorEstados[Jugador].calorActual + 
					calorDisipado).ToString() + " Puntos de Calor (" + 
					(impactosMotor * 5).ToString() + 
					" por impactos en motores)." + Environment.NewLine);
				EventoTextoLog.Invoke("\t\t  Capacidad de Disipación: " +
					capacidadDisipacion.ToString() + " Puntos de Calor." + 
					Environment.NewLine);
				EventoTextoLog.Invoke("\t\t  Puntos Disipados: " + 
					calorDisipado.ToString() + " Puntos de Calor." + 
					Environment.NewLine);
				EventoTextoLog.Invoke("\t\t  ## Calor al final del turno: " + 
					vectorEstados[Jugador].calorActual.ToString() + 
					" Puntos de Calor." + Environment.NewLine);
				// Comprobamos, si es necesario, si el mech se desconecta
				// o se reconecta.
				if(configJuego.ChequeosDesconexion)
				{
					int limiteTiradaDesconex = 0;
					if(vectorEstados[Jugador].calorActual >= 30)
					{
						// No 2d6 roll reaches int.MaxValue, so at 30 or more heat a connected mech
						// always shuts down, and the restart check below is skipped. Under 14 the
						// limit stays 0, so a shut-down mech always restarts.
						limiteTiradaDesconex = int.MaxValue;
					}
					else if(vectorEstados[Jugador].calorActual >= 26)
					{
						limiteTiradaDesconex = 10;
					}
					else if(vectorEstados[Jugador].calorActual >= 22)
					{
						limiteTiradaDesconex = 8;
					}
					else if(vectorEstados[Jugador].calorActual >= 18)
					{
						limiteTiradaDesconex = 6;
					}
					else if(vectorEstados[Jugador].calorActual >= 14)
					{
						limiteTiradaDesconex = 4;
					}
					// Restart is only tried below 30 heat, and it needs a roll at or above the
					// limit.
					if( (vectorEstados[Jugador].mechDesconectado) &&
						(vectorEstados[Jugador].calorActual < 30))
					{
						// El mech está desconectado, y está dentro de los límites
						// de calor como para poder volver a conectarse.
						int tiradaDesconex = generador.Next(1, 7) +
							generador.Next(1, 7);
						if(tiradaDesconex >= limiteTiradaDesconex)
						{
							vectorEstados[Jugador].mechDesconectado = false;
							EventoTextoLog.Invoke("\t\t  >> Mech conectado de nuevo." + Environment.NewLine);
							EventoMensaje.Invoke(Jugador, 
								"El mech del jugador " + Jugador.ToString() + 
								" ha sido conectado de nuevo.");
						}
					}
					// This check runs after the restart check, so a mech that restarted just above
					// at 14 or more heat rolls again here. It can shut down a second time in the
					// same phase.
					if( (!vectorEstados[Jugador].mechDesconectado) && 
						(vectorEstados[Jugador].calorActual >= 14))
					{
						// El mech no está desconectado, y está en el límite.
						int tirada = generador.Next(1, 7) + generador.Next(1, 7);
						if(tirada < limiteTiradaDesconex)
						{
							// El mech se ha desconectado.
							EventoTextoLog.Invoke("\t\t  >> Mech DESCONECTADO a causa del calor." + 
								Environment.NewLine);
							EventoMensaje.Invoke(Jugador, 
								"El mech del jugador " + Jugador.ToString() + 
								" ha sido desconectado a causa del calor.");
							// Chequeo de pilotaje.
							if(configJuego.ChequeosPilotaje)
							{
								// The piloting check runs before the mech is marked as shut down.
								chequeoDePilotaje(Jugador, (int)situacionMech.DisparosAbrasadores,
									vectorEstados[Jugador].filaMapa,
									vectorEstados[Jugador].columnaMapa);	
							}
							vectorEstados[Jugador].mechDesconectado = true;
						}
					}
				}
				// Comprobamos, si es necesario, si hay explosiones de munición
				// por calor.
				if(configJuego.ExplosionMunicion)
				{
					bool explosionNoInflamable = false, explosionInflamable = false;
					int limiteTiradaExplosion = 0;
					if(vectorEstados[Jugador].calorActual >= 28)
					{
						limiteTiradaExplosion = 10;
					}
					else if(vectorEstados[Jugador].calorActual >= 23)
					{
						limiteTiradaExplosion = 6;
					}
					else if(vectorEstados[Jugador].calorActual >= 19)
					{
						limiteTiradaExplosion = 4;
					}
					if(vectorEstados[Jugador].calorActual >= 19)
					{
						// Generamos la tirada de la explosión no inflamable.
						int tiradaExplosion = generador.Next(1, 7) + generador.Next(1, 7);
						if(tiradaExplosion < limiteTiradaExplosion)
						{
							int pupaExplosion = 0, cantDano = 0;
							int locExplosion = -1, slotExplosion = -1;
							// Hay explosión de munición no inflamable.
							for(int loc = 0;
								loc < vectorEstados[Jugador].mech.Slots.Length; loc++)
							{
								for(int slot = 0; 
									slot < vectorEstados[Jugador].mech.Slots[loc].Length; 
									slot++)
								{
									InfoSlot datosSlot = vectorEstados[Jugador].mech.Slots[loc][slot];
									// Gauss ammo and Inferno or Incendiario ammo are excluded
									// here. Inferno and Incendiario are handled in the flammable
									// pass below.
									if((datosSlot.Clase == claseSlot.MUNICION) &&
										(datosSlot.Nombre != "M. Rifle Gauss") &&
										(datosSlot.Nombre != "M. Rifle Gauss Ligero") &&
										(!datosSlot.Impactado) &&
										(vectorEstados[Jugador].mech.Equipo[datosSlot.IndiceEquipo].MunEspecial
										!= "Inferno") &&
										(vectorEstados[Jugador].mech.Equipo[datosSlot.IndiceEquipo].MunEspecial
										!= "Incendiario"))
									{
										// Es munición.
										// Si su pupa de munición es mayor que el acumulado
										// sustituye el máximo actual.
										// Si es la misma pupa por impacto, miramos las toneladas
										// en juego de esa munición.
										InfoEquipo datosEquipo = vectorEstados[Jugador].mech.Equipo[
											datosSlot.IndiceEquipo];
										// The slot with the highest damage per shot is chosen. On
										// a tie, the one with more shots left wins, and the first
										// slot found keeps a full tie.
										if((datosSlot.pupaMunicion > pupaExplosion) ||
											((datosSlot.pupaMunicion == pupaExplosion) && (datosEquipo.Cantidad > cantDano)))
										{
											pupaExplosion = datosSlot.pupaMunicion;
											cantDano = datosEquipo.Cantidad;
											locExplosion = loc;
											slotExplosion = slot;
										}
									}
								}
							}
							// If no slot qualifies, a failed roll has no effect.
							if((locExplosion != -1) && (slotExplosion != -1))
							{
								// Marcamos el slot de munición como impactado,
								// y el equipo correspondiente como no operativo.
								vectorEstados[Jugador].mech.Slots[locExplosion][slotExplosion].Impactado = true;
								vectorEstados[Jugador].mech.Equipo[
									vectorEstados[Jugador].mech.Slots[locExplosion][slotExplosion].IndiceEquipo].Operativo = false;
								EventoTextoLog.Invoke("\t\t  >>> Explosión de munición a causa del calor en el slot nº " + 
									slotExplosion.ToString() + " de " + ((partesMech)locExplosion).ToString() +
									": " + vectorEstados[Jugador].mech.Slots[locExplosion][slotExplosion].Nombre + 
									"." + Environment.NewLine);
								// The damage is per-shot damage times the shots left, applied to
								// the slot's own location.
								int numPuntos = pupaExplosion * cantDano;
								quitaPuntosLocalizacion(Jugador, anguloDisparo.Frontal,
									(partesMech)locExplosion, numPuntos, true);
								heridasMechWarrior(Jugador, 2);
								explosionNoInflamable = true;
							}
						}
					} // if(vectorEstados[Jugador].calorActual >= 19)
					// Ahora comprobamos la explosión de inflamables.
					limiteTiradaExplosion = 0;
					// The flammable thresholds start lower, at 10 heat, and go as high as 12. A
					// roll against 12 only fails to explode on a 12.
					if(vectorEstados[Jugador].calorActual >= 28)
					{
						limiteTiradaExplosion = 12;
					}
					else if(vectorEstados[Jugador].calorActual >= 23)
					{
						limiteTiradaExplosion = 10;
					}
					else if(vectorEstados[Jugador].calorActual >= 19)
					{
						limiteTiradaExplosion = 8;
					}
					else if(vectorEstados[Jugador].calorActual >= 14)
					{
						limiteTiradaExplosion = 6;
					}
					else if(vectorEstados[Jugador].calorActual >= 10)
					{
						limiteTiradaExplosion = 4;
					}
					if(vectorEstados[Jugador].calorActual >= 10)
					{
						// Generamos la tirada de la explosión inflamable.
						int tiradaExplosion = generador.Next(1, 7) + generador.Next(1, 7);
						if(tiradaExplosion < limiteTiradaExplosion)
						{
							int pupaExplosion = 0, cantDano = 0;
							int locExplosion = -1, slotExplosion = -1;
							// Hay explosión de munición inflamable.
							for(int loc = 0;
								loc < vectorEstados[Jugador].mech.Slots.Length; loc++)
							{
								for(int slot = 0; 
									slot < vectorEstados[Jugador].mech.Slots[loc].Length; 
									slot++)
								{
									InfoSlot datosSlot = vectorEstados[Jugador].mech.Slots[loc][slot];
									if((datosSlot.Clase == claseSlot.MUNICION) &&
										(!datosSlot.Impactado) &&
										((vectorEstados[Jugador].mech.Equipo[datosSlot.IndiceEquipo].MunEspecial
										== "Inferno") ||
										(vectorEstados[Jugador].mech.Equipo[datosSlot.IndiceEquipo].MunEspecial
										== "Incendiario")))
									{
										// Es munición inflamable.
										// Si su pupa de munición es mayor que el acumulado
										// sustituye el máximo actual.
										// Si es la misma pupa por impacto, miramos las toneladas
										// en juego de esa munición.
										InfoEquipo datosEquipo = vectorEstados[Jugador].mech.Equipo[
											datosSlot.IndiceEquipo];
										if((datosSlot.pupaMunicion > pupaExplosion) ||
											((datosSlot.pupaMunicion == pupaExplosion) && (datosEquipo.Cantidad > cantDano)))
										{
											pupaExplosion = datosSlot.pupaMunicion;
											cantDano = datosEquipo.Cantidad;
											locExplosion = loc;
											slotExplosion = slot;
										}
									}
								}
							}
							if((locExplosion != -1) && (slotExplosion != -1))
							{
								// Marcamos el slot de munición como impactado,
								// y el equipo correspondiente como no operativo.
								vectorEstados[Jugador].mech.Slots[locExplosion][slotExplosion].Impactado = true;
								vectorEstados[Jugador].mech.Equipo[
									vectorEstados[Jugador].mech.Slots[locExplosion][slotExplosion].IndiceEquipo].Operativo = false;
								EventoTextoLog.Invoke("\t\t  >>> Explosión de munición a causa del calor en el slot nº " + 
									slotExplosion.ToString() + " de " + ((partesMech)locExplosion).ToString() +
									": " + vectorEstados[Jugador].mech.Slots[locExplosion][slotExplosion].Nombre + 
									"." + Environment.NewLine);
								int numPuntos = pupaExplosion * cantDano;
								quitaPuntosLocalizacion(Jugador, anguloDisparo.Frontal,
									(partesMech)locExplosion, numPuntos, true);
								// La explosión por calor inflamable sube en 30 puntos
								// el calor del mech.
								vectorEstados[Jugador].calorActual += 30;
								heridasMechWarrior(Jugador, 2);
								explosionInflamable = true;
							}
						}
					} // if(vectorEstados[Jugador].calorActual >= 10)
					// Comprobamos, si es necesario, si hay algún cambio en la
					// situación del mech.
					if(explosionNoInflamable || explosionInflamable)
					{
						if(vectorEstados[Jugador].ultimoTurno != -1)
						{
							EventoVidaMechModificada(Jugador, ref vectorEstados[Jugador]);
						}
					}
				} // if(configJuego.ExplosionMunicion)
				// Comprobamos si es necesario actualizar la representación de los mechs.
				if(vectorEstados[Jugador].ultimoTurno != -1)
				{
					EventoEstadoMechModificado(Jugador, ref vectorEstados[Jugador]);
				}
				EventoPintarMechsMapa(ref vectorEstados);
			}
			// Si no hay más jugadores, pasamos a la fase de final de turno.
			// A no ser que sólo queda un mech operativo de los que había, con
			// lo cual se terminaría el juego.
			if(indiceJugador < (numJugadores - 1))
			{
				indiceJugador++;
				faseCalorJugador();
			}
			else
			{
				// The game ends here only after the last player's heat step, never partway through
				// the round.
				if(jugadoresOperativos <= 1)
				{
					// Ha terminado el juego, no queda más de un mech operativo.
					terminarJuego();
				}
				else
				{
					// Pasamos a la fase de final de turno.
					indiceJugador = 0;
					faseFinalTurnoJugador();
				}
			}
		}

		/// <summary>
		/// Keeps fires alive, puts them out, and spreads them downwind. Downwind hexes get smoke
		/// whether or not they can burn. Fire then catches on 9+ in the main hex, 11+ in the two
		/// side hexes, and 12 in the hex two steps away. It replaces listaFuego with the surviving
		/// and new fires.
		/// </summary>
		private void propagarFuegos()
		{
			if(!configJuego.Incendios)
			{
				// No está activado el reglamento de propagación de incendios.
				return;
			}
			// Esta función la llama faseFinalTurnoJugador.
			ArrayList nuevaListaFuegos = new ArrayList();
			// Only the fires that existed before this call are iterated. Hexes set alight here go
			// into nuevaListaFuegos and first spread on the next call.
			IEnumerator enumerador = listaFuego.GetEnumerator();
			while(enumerador.MoveNext())
			{
				DatosFuego elementoListaFuego = (DatosFuego)enumerador.Current;
				int f = elementoListaFuego.fila;
				int c = elementoListaFuego.columna;
				if( (mapaJuego.MapaHex[f, c].Objeto == tipoObjeto.Nada) ||
					(mapaJuego.MapaHex[f, c].Objeto == tipoObjeto.Escombros) ||
					(mapaJuego.MapaHex[f, c].edificioDerrumbado) )
				{
					// El hexágono se ha quedado sin ningún elemento inflamable.
					// Miro el tipo, porque si es Incendiario no se puede apagar
					// hasta que finalicen los 3 turnos obligatorios de pegar fuego,
					// pero si es Normal se apaga y fin.
					if( (elementoListaFuego.tipo == "Incendiario") &&
						(Turno >= (elementoListaFuego.turnoInicio + 3)) ||
						(elementoListaFuego.tipo == "Normal") )
					{
						// Because && binds tighter than ||, this branch runs at once for a Normal
						// fire. An Incendiario fire only reaches it from turnoInicio + 3 onward. A
						// fire of any other tipo also lands in the else and is kept.
						mapaJuego.MapaHex[f, c].ConFuego = false;
						EventoHexagonoModificado(elementoListaFuego.fila, elementoListaFuego.columna);
						EventoPintarHexagono(elementoListaFuego.fila, elementoListaFuego.columna);
						string numeroHex = "";
						// Hex labels are the 1-based column followed by the 1-based row, each
						// padded to two digits. Column 4 and row 11 give "0512".
						if(c < 9)
						{
							numeroHex += "0";
						}
						numeroHex += Convert.ToString(c + 1);
						if(f < 9)
						{
							numeroHex += "0";
						}
						numeroHex += Convert.ToString(f + 1);
						EventoTextoLog("\t- Hexágono " + numeroHex + ": fuego extinguido." +
							Environment.NewLine);
					}
					else
					{
						// El fuego Incendiario sigue hasta cumplir sus 3 turnos.
						nuevaListaFuegos.Add(elementoListaFuego);
					}
				}
				else if(!configJuego.Viento)
				{
					// Sin viento el fuego sigue ardiendo, pero no se propaga.
					nuevaListaFuegos.Add(elementoListaFuego);
				}
				else if(configJuego.Viento)
				{
					nuevaListaFuegos.Add(elementoListaFuego);
					// If DirViento matches no case, every target stays at -1 and fails the bounds
					// checks, so nothing spreads.
					int fN = -1, cN = -1, fNO = -1, cNO = -1, fSO = -1, cSO = -1,
						f2 = -1, c2 = -1;
					// Calculamos la fila y columna de los hexágonos afectados.
					if((c % 2) == 0)
					{
						// Columna par.
						switch(mapaJuego.DirViento)
						{
							case (int)Angulos.N:
								fN = f - 1; cN = c; // N.
								fNO = f - 1; cNO = c - 1; // NO.
								fSO = f - 1; cSO = c + 1; // SO.
								f2 = f - 2; c2 = c; // N+1.
								break;
							case (int)Angulos.NO:
								fN = f - 1; cN = c + 1; // NO.
								fNO = f - 1; cNO = c; // O.
								fSO = f; cSO = c + 1; // SO.
								f2 = f - 1; c2 = c + 2; // NO+1.
								break;
							case (int)Angulos.SO:
								fN = f; cN = c + 1; // SO.
								fNO = f - 1; cNO = c + 1; // NO.
								fSO = f + 1; cSO = c; // S.
								f2 = f + 1; c2 = c + 2; // SO+1.
								break;
							case (int)Angulos.S:
								fN = f + 1; cN = c; // S.
								fNO = f; cNO = c + 1; // SO.
								fSO = f; cSO = c - 1; // NO.
								f2 = f + 2; c2 = c; // S+1.
								break;
							case (int)Angulos.SE:
								fN = f; cN = c - 1; // NE.
								fNO = f + 1; cNO = c; // SE.
								fSO = f - 1; cSO = c - 1; // NO.
								f2 = f + 1; c2 = c - 2; // SE+1.
								break;
							case (int)Angulos.NE:
								fN = f - 1; cN = c - 1; // NO.
								fNO = f; cNO = c - 1; // NE.
								fSO = f - 1; cSO = c; // E.
								f2 = f - 1; c2 = c - 2; // NE+1.
								break;
						}
					}
					else
					{
						// Columna impar.
						switch(mapaJuego.DirViento)
						{
							case (int)Angulos.N:
								fN = f - 1; cN = c; // N.
								fNO = f; cNO = c - 1; // NO.
								fSO = f; cSO = c + 1; // SO.
								f2 = f - 2; c2 = c; // N+1.
								break;
							case (int)Angulos.NO:
								fN = f; cN = c + 1;
								fNO = f - 1; cNO = c;
								fSO = f + 1; cSO = c + 1;
								f2 = f - 1; c2 = c + 2; // NO+1.
								break;
							case (int)Angulos.SO:
								fN = f + 1; cN = c + 1;
								fNO = f; cNO = c + 1;
								fSO = f + 1; cSO = c;
								f2 = f + 1; c2 = c + 2; // SO+1.
								break;
							case (int)Angulos.S:
								fN = f + 1; cN = c; // S.
								fNO = f + 1; cNO = c + 1;
								fSO = f + 1; cSO = c - 1;
								f2 = f + 2; c2 = c; // S+1.
								break;
							case (int)Angulos.SE:
								fN = f + 1; cN = c - 1;
								fNO = f + 1; cNO = c;
								fSO = f; cSO = c - 1;
								f2 = f + 1; c2 = c - 2; // SE+1.
								break;
							case (int)Angulos.NE:
								fN = f; cN = c - 1;
								fNO = f + 1; cNO = c - 1;
								fSO = f - 1; cSO = c;
								f2 = f - 1; c2 = c - 2; // NE+1.
								break;
						}
					}
					string strHexProp = "";
					if(fN >= 0 && fN <= mapaJuego.Alto - 1 && cN >= 0 && 
						cN <= mapaJuego.Ancho - 1)
					{
						strHexProp = "";
						if(cN < 9)
						{
							strHexProp += "0";
						}
						strHexProp += Convert.ToString(cN + 1);
						if(fN < 9)
						{
							strHexProp += "0";
						}
						strHexProp += Convert.ToString(fN + 1);
						if(!mapaJuego.MapaHex[fN, cN].ConHumo)
						{
							// No hay humo.
							mapaJuego.MapaHex[fN, cN].ConHumo = true;
							EventoTextoLog("\t- Hexágono " + strHexProp + ": con humo." +
								Environment.NewLine);
							EventoHexagonoModificado(fN, cN);
							EventoPintarHexagono(fN, cN);
						}
						// ConFuego is set as soon as a hex catches, so the same hex is not added
						// twice in one pass.
						if(!mapaJuego.MapaHex[fN, cN].ConFuego &&
							!(mapaJuego.MapaHex[fN, cN].Objeto == tipoObjeto.Nada) &&
							!(mapaJuego.MapaHex[fN, cN].Objeto == tipoObjeto.Escombros) &&
							!mapaJuego.MapaHex[fN, cN].edificioDerrumbado)
						{
							// No hay fuego y hay elementos inflamables.
							int tirada = generador.Next(1, 7) + generador.Next(1, 7);
							if(tirada >= 9)
							{
								mapaJuego.MapaHex[fN, cN].ConFuego = true;
								nuevaListaFuegos.Add(new DatosFuego(fN, cN, Turno, "Normal"));
								EventoTextoLog("\t- Hexágono " + strHexProp + ": incendiado." +
									Environment.NewLine);
								// Actualizamos las imágenes.
								EventoHexagonoModificado(fN, cN);
								EventoPintarHexagono(fN, cN);
							}
						}
					}
					if(fNO >= 0 && fNO <= mapaJuego.Alto - 1 && cNO >= 0 && 
						cNO <= mapaJuego.Ancho - 1)
					{
						strHexProp = "";
						if(cNO < 9)
						{
							strHexProp += "0";
						}
						strHexProp += Convert.ToString(cNO + 1);
						if(fNO < 9)
						{
							strHexProp += "0";
						}
						strHexProp += Convert.ToString(fNO + 1);
						if(!mapaJuego.MapaHex[fNO, cNO].ConHumo)
						{
							// No hay humo.
							mapaJuego.MapaHex[fNO, cNO].ConHumo = true;
							EventoTextoLog("\t- Hexágono " + strHexProp + ": con humo." +
								Environment.NewLine);
							EventoHexagonoModificado(fNO, cNO);
							EventoPintarHexagono(fNO, cNO);
						}
						if(!mapaJuego.MapaHex[fNO, cNO].ConFuego &&
							!(mapaJuego.MapaHex[fNO, cNO].Objeto == tipoObjeto.Nada) &&
							!(mapaJuego.MapaHex[fNO, cNO].Objeto == tipoObjeto.Escombros) &&
							!mapaJuego.MapaHex[fNO, cNO].edificioDerrumbado)
						{
							// No hay fuego y hay elementos inflamables.
							int tirada = generador.Next(1, 7) + generador.Next(1, 7);
							if(tirada >= 11)
							{
								mapaJuego.MapaHex[fNO, cNO].ConFuego = true;
								nuevaListaFuegos.Add(new DatosFuego(fNO, cNO, Turno, "Normal"));
								EventoTextoLog("\t- Hexágono " + strHexProp + ": incendiado." +
									Environment.NewLine);
								// Actualizamos las imágenes.
								EventoHexagonoModificado(fNO, cNO);
								EventoPintarHexagono(fNO, cNO);
							}
						}
					}
					if(fSO >= 0 && fSO <= mapaJuego.Alto - 1 && cSO >= 0 && 
						cSO <= mapaJuego.Ancho - 1)
					{
						strHexProp = "";
						if(cSO < 9)
						{
							strHexProp += "0";
						}
						strHexProp += Convert.ToString(cSO + 1);
						if(fSO < 9)
						{
							strHexProp += "0";
						}
						strHexProp += Convert.ToString(fSO + 1);
						if(!mapaJuego.MapaHex[fSO, cSO].ConHumo)
						{
							// No hay humo.
							mapaJuego.MapaHex[fSO, cSO].ConHumo = true;
							EventoTextoLog("\t- Hexágono " + strHexProp + ": con humo." +
								Environment.NewLine);
							EventoHexagonoModificado(fSO, cSO);
							EventoPintarHexagono(fSO, cSO);
						}
						if(!mapaJuego.MapaHex[fSO, cSO].ConFuego &&
							!(mapaJuego.MapaHex[fSO, cSO].Objeto == tipoObjeto.Nada) &&
							!(mapaJuego.MapaHex[fSO, cSO].Objeto == tipoObjeto.Escombros) &&
							!mapaJuego.MapaHex[fSO, cSO].edificioDerrumbado)
						{
							// No hay fuego y hay elementos inflamables.
							int tirada = generador.Next(1, 7) + generador.Next(1, 7);
							if(tirada >= 11)
							{
								mapaJuego.MapaHex[fSO, cSO].ConFuego = true;
								nuevaListaFuegos.Add(new DatosFuego(fSO, cSO, Turno, "Normal"));
								EventoTextoLog("\t- Hexágono " + strHexProp + ": incendiado." +
									Environment.NewLine);
								// Actualizamos las imágenes.
								EventoHexagonoModificado(fSO, cSO);
								EventoPintarHexagono(fSO, cSO);
							}
						}
					}
					// The hex two steps downwind can catch fire but never gets smoke.
					if(f2 >= 0 && f2 <= mapaJuego.Alto - 1 && c2 >= 0 && 
						c2 <= mapaJuego.Ancho - 1 &&
							!mapaJuego.MapaHex[f2, c2].ConFuego &&
							!(mapaJuego.MapaHex[f2, c2].Objeto == tipoObjeto.Nada) &&
							!(mapaJuego.MapaHex[f2, c2].Objeto == tipoObjeto.Escombros) &&
							!mapaJuego.MapaHex[f2, c2].edificioDerrumbado)
					{
						// No hay fuego y hay elementos inflamables.
						int tirada = generador.Next(1, 7) + generador.Next(1, 7);
						if(tirada >= 12)
						{
							mapaJuego.MapaHex[f2, c2].ConFuego = true;
							nuevaListaFuegos.Add(new DatosFuego(f2, c2, Turno, "Normal"));
							strHexProp = "";
							if(c2 < 9)
							{
								strHexProp += "0";
							}
							strHexProp += Convert.ToString(c2 + 1);
							if(f2 < 9)
							{
								strHexProp += "0";
							}
							strHexProp += Convert.ToString(f2 + 1);
							EventoTextoLog("\t- Hexágono " + strHexProp + ": incendiado." +
								Environment.NewLine);
							// Actualizamos las imágenes.
							EventoHexagonoModificado(f2, c2);
							EventoPintarHexagono(f2, c2);
						}
					}
				} // else if(configJuego.Viento)
			} // while(enumerador.MoveNext())
			listaFuego = nuevaListaFuegos;
		}

		/// <summary>
		/// End-of-turn phase for one player. An operative player who can act gets the control.
		/// Otherwise the turn is accepted at once. After the last player, fires spread and the next
		/// turn's initiative starts.
		/// </summary>
		public void faseFinalTurnoJugador()
		{
			faseActual = faseJuego.FinalTurno;
			if(indiceJugador == 0)
			{
				// Comenzamos la fase de final de turno.
				EventoTextoLog("Fase Final de Turno " + Turno + ":" + Environment.NewLine);
			}
			Jugador = vectorNumerosJugador[indiceJugador];
			// Antes de permitir apagar o encender los radiadores, o
			// soltar garrote, comprobamos si el mech está operativo y
			// el jugador consciente.
			if(vectorEstados[Jugador].mechOperativo)
			{
				vectorEstados[Jugador].ultimoTurno = Turno;
				vectorEstados[Jugador].ultimaFase = faseActual;
				EventoTextoLog("\t- Jugador " + Jugador.ToString() + ":" +
					Environment.NewLine);
				if( (vectorEstados[Jugador].mechWarrior.consciente) &&
					(!vectorEstados[Jugador].mechDesconectado))
				{
					// No hay ninguna acción posible la fase de final de
					// turno si el piloto está inconsciente o el mech desconectado.
					EventoPonerControlFinalTurno(Jugador, ref vectorEstados[Jugador], ref configJuego);
				}
				else
				{
					// An unconscious pilot or a shut-down mech gets no end-of-turn choices.
					aceptarFinalTurnoJugador();
				}
			}
			else
			{
				// El mech del jugador ya no está operativo, pasamos al siguiente.
				if(indiceJugador < (numJugadores - 1))
				{
					indiceJugador++;
					faseFinalTurnoJugador();
				}
				else
				{
					// Fire spreading is reached here only when the last player's mech is not
					// operative.
					if(configJuego.Incendios)
					{
						// Propagamos los fuegos si hay algún hexágono incendiado.
						propagarFuegos();
					}
					// Pasamos a la fase de iniciativa del siguiente turno.
					indiceJugador = 0;
					pintarMechsMapa();
					faseIniciativa();
				}
			}
		}

		/// <summary>
		/// Returns false with msgFallo set by the first rule broken. msgFallo is empty on success.
		/// </summary>
		public bool comprobarFinalTurnoJugador(ref string msgFallo)
		{
			msgFallo = "";
			if(datosAccionFinTurno.numRadiadoresApagar >
				vectorEstados[Jugador].mech.Radiadores)
			{
				msgFallo = "No se pueden apagar más radiadores de " +
					"los que hay actualmente encendidos." + Environment.NewLine +
					"Corríjalo.";
				return false;
			}
			else if(datosAccionFinTurno.numRadiadoresEncender >
				vectorEstados[Jugador].radiadoresApagados)
			{
				msgFallo = "No se pueden encender más radiadores de " +
					"los que hay actualmente apagados." + Environment.NewLine +
					"Corríjalo.";
				return false;
			}
			else if(datosAccionFinTurno.soltarGarrote &&
				!vectorEstados[Jugador].conGarrote)
			{
				msgFallo = "No se puede soltar un garrote si no se tiene." + 
					Environment.NewLine + "Deshabilite la opción de soltar garrote.";
				return false;
			}
			// The end-of-turn data is stored only when every check has passed.
			vectorEstados[Jugador].FinTurno = new DatosFinTurno(datosAccionFinTurno,
				vectorEstados[Jugador].mech);
			return true;
		}
	}
}
