/*
 * Works out a mech's movement allowances, checks planned routes against them, and resolves the
 * MASC roll, all through the per-player records in vectorEstados. actualizarMovimiento rebuilds
 * the walk, run and jump allowances from the mech's base values. It then applies leg-actuator
 * damage, leg loss, terrain under a standing jumper, heat and triple-strength myomer. puedeLlegar
 * replays a jump or a list of step orders from datosAccionMov hex by hex over mapaJuego, adding up
 * the movement-point cost. It appends each accepted step to the current player's MovimientoTurno
 * list and puts the reason for any rejection in msgFallo. chequeoMASC rolls 2d6 against a
 * threshold set by turnosMasc; on failure it disables operative hip actuators and runs piloting
 * checks.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace BattleTech
{
		public partial class Juego
		{
			#region Métodos
			// Controla movimiento mech
			private void actualizarMovimiento(int jugadorObjetivo) 
			{
				// The current allowances are reset from the mech's base values on every call, so
				// penalties from an earlier call never build up.
				vectorEstados[jugadorObjetivo].andarActual = vectorEstados[jugadorObjetivo].mech.Andar;
				vectorEstados[jugadorObjetivo].correrActual = vectorEstados[jugadorObjetivo].mech.Correr;
				vectorEstados[jugadorObjetivo].saltarActual = vectorEstados[jugadorObjetivo].mech.Saltar;

				// Every flag starts true, so a leg actuator that the mech does not list counts as
				// intact.
				bool caderaIzqIntacta = true;
				bool piernaIzqIntacta = true;
				bool musloIzqIntacta = true;
				bool pieIzqIntacto = true;
				bool caderaDerIntacta = true;
				bool piernaDerIntacta = true;
				bool musloDerIntacto = true; 
				bool pieDerIntacto = true;

				// Four actuator kinds in each of two legs give eight entries to find; the loop
				// stops once eight matching names have been seen. Any matching actuator whose
				// location is not PI is treated as right-leg.
				int contadorPartes = 8;
				for(int numActuador=0;numActuador<vectorEstados[jugadorObjetivo].mech.NumActuadores && contadorPartes>0;numActuador++)
					if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Cadera")
					{
						contadorPartes--;
						if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
							caderaIzqIntacta = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						else
							caderaDerIntacta = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
					}
					else if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Pierna")
					{
						contadorPartes--;
						if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
							piernaIzqIntacta = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						else
							piernaDerIntacta = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
					}
					else if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Muslo")
					{
						contadorPartes--;
						if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
							musloIzqIntacta = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						else
							musloDerIntacto = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
					}
					else if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Pie")
					{
						contadorPartes--;
						if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
							pieIzqIntacto = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						else
							pieDerIntacto = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
					}
			
				// The mech cannot move or stand if both hips are gone, if one hip is gone and the
				// other leg is inoperative, or if both legs are inoperative. In every other case
				// the else branch runs, so at most one hip can be missing there.
				if((!caderaDerIntacta && !caderaIzqIntacta) || (!caderaDerIntacta && !vectorEstados[jugadorObjetivo].parteMechOperativa[(int) partesMech.PI]) || 
					(!caderaIzqIntacta && !vectorEstados[jugadorObjetivo].parteMechOperativa[(int) partesMech.PD]) || (!vectorEstados[jugadorObjetivo].parteMechOperativa[(int) partesMech.PI] && !vectorEstados[jugadorObjetivo].parteMechOperativa[(int) partesMech.PD]))
				{
					vectorEstados[jugadorObjetivo].andarActual = 0;
					vectorEstados[jugadorObjetivo].correrActual = 0;
					vectorEstados[jugadorObjetivo].saltarActual = 0;
					vectorEstados[jugadorObjetivo].puedeLevantarse = false;
				}
				else
				{
					// A prone mech cannot jump, so only a standing mech gets its jump allowance
					// checked against the hex it stands on.
					if(vectorEstados[jugadorObjetivo].enSuelo) //Está en el suelo
						vectorEstados[jugadorObjetivo].saltarActual = 0;
					else
					{
						vectorEstados[jugadorObjetivo].saltarActual = vectorEstados[jugadorObjetivo].mech.Saltar;

						Hexagono posActual = mapaJuego.MapaHex[vectorEstados[jugadorObjetivo].filaMapa, vectorEstados[jugadorObjetivo].columnaMapa];
						// Because && binds tighter than ||, this reads as (no road, water, level
						// -2 or lower) OR (level -1 with a river). The river case applies even on
						// a road. Both cases remove jumping entirely.
						if(!posActual.ConCarretera && posActual.TerrenoFinal == tipoTerreno.Agua && posActual.Nivel <= -2 || (posActual.Nivel == -1 && posActual.ConRio)) 
							vectorEstados[jugadorObjetivo].saltarActual = 0;
						else if(!posActual.ConCarretera && posActual.TerrenoFinal == tipoTerreno.Agua && posActual.Nivel == -1 || (posActual.Nivel >= 0 && posActual.ConRio)) 
						{
							for(int i=0;i<vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD].Length;i++)
								if(vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD][i].Nombre == "Retroreactor")
									if(!vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD][i].Impactado)
										vectorEstados[jugadorObjetivo].saltarActual -= 1;	

							for(int i=0;i<vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI].Length;i++)
								if(vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI][i].Nombre == "Retroreactor")
									if(!vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI][i].Impactado)
										vectorEstados[jugadorObjetivo].saltarActual -= 1;						
						}	
					}
					// Losing either leg rules out running; a standing mech is then held to a walk
					// of 1 before the actuator and heat penalties below.
					if(!vectorEstados[jugadorObjetivo].parteMechOperativa[(int) partesMech.PI] || !vectorEstados[jugadorObjetivo].parteMechOperativa[(int) partesMech.PD])
					{
						vectorEstados[jugadorObjetivo].correrActual = 0;
						if(!vectorEstados[jugadorObjetivo].enSuelo)
							vectorEstados[jugadorObjetivo].andarActual = 1;
					}
					// A missing hip halves walking, rounding up through the +1 on odd values: 5
					// becomes 6 and then 3, and 4 becomes 2. With the hip present, each missing
					// actuator below it costs one point instead.
					if(!caderaDerIntacta) // Falta la cadera derecha, falta la unidad derecha
					{
						if(vectorEstados[jugadorObjetivo].andarActual % 2 != 0)
							vectorEstados[jugadorObjetivo].andarActual += 1;
						vectorEstados[jugadorObjetivo].andarActual /= 2;
					}
					else
					{
						if(!musloDerIntacto)
							vectorEstados[jugadorObjetivo].andarActual -= 1;
						if(!piernaDerIntacta)
							vectorEstados[jugadorObjetivo].andarActual -= 1;
						if(!pieDerIntacto)
							vectorEstados[jugadorObjetivo].andarActual -= 1;
					}
					// The left leg gets the same treatment, applied to the value the right leg has
					// already reduced. For example, walk 6 with no right thigh and no left hip
					// gives 5, then 6 after rounding, then 3.
					if(!caderaIzqIntacta) // Falta la cadera izquierda, falta la unidad izquierda
					{
						if(vectorEstados[jugadorObjetivo].andarActual % 2 != 0)
							vectorEstados[jugadorObjetivo].andarActual += 1;
						vectorEstados[jugadorObjetivo].andarActual /= 2;
					}
					else
					{						
						if(!musloIzqIntacta)
							vectorEstados[jugadorObjetivo].andarActual -= 1;
						if(!piernaIzqIntacta)
							vectorEstados[jugadorObjetivo].andarActual -= 1;
						if(!pieIzqIntacto)
							vectorEstados[jugadorObjetivo].andarActual -= 1;
					}
				}					

				// Heat takes one walking point for each full band of 5 from 5 upward, up to 5
				// points at 25 or more. For example, heat 12 falls in the 10–14 band and costs 2.
				if(vectorEstados[jugadorObjetivo].calorActual>=5 && vectorEstados[jugadorObjetivo].calorActual<10)
					vectorEstados[jugadorObjetivo].andarActual -= 1;
				else if(vectorEstados[jugadorObjetivo].calorActual>=10 && vectorEstados[jugadorObjetivo].calorActual<15)
					vectorEstados[jugadorObjetivo].andarActual -= 2;
				else if(vectorEstados[jugadorObjetivo].calorActual>=15 && vectorEstados[jugadorObjetivo].calorActual<20)
					vectorEstados[jugadorObjetivo].andarActual -= 3;
				else if(vectorEstados[jugadorObjetivo].calorActual>=20 && vectorEstados[jugadorObjetivo].calorActual<25)
					vectorEstados[jugadorObjetivo].andarActual -= 4;
				else if(vectorEstados[jugadorObjetivo].calorActual>=25)
					vectorEstados[jugadorObjetivo].andarActual -= 5;
				
				// Triple-strength myomer adds walking back once heat reaches 9: 2 points at
				// exactly 9 and 1 point above it. At heat 9 the net change is -1 + 2 = +1.
				if(vectorEstados[jugadorObjetivo].mech.MiometroTripleFuerza && vectorEstados[jugadorObjetivo].calorActual >= 9)
				{
					if(vectorEstados[jugadorObjetivo].calorActual == 9)
						vectorEstados[jugadorObjetivo].andarActual += 2;
					else
						vectorEstados[jugadorObjetivo].andarActual += 1;
				}

				// A walk of zero or less is clamped to 0 and stops running too. Otherwise, unless
				// running was zeroed above, run is ceil(walk × 1.5): walk 3 gives ceil(4.5) = 5.
				if(vectorEstados[jugadorObjetivo].andarActual <= 0)
				{
					vectorEstados[jugadorObjetivo].andarActual = 0;
					vectorEstados[jugadorObjetivo].correrActual = 0;
				}
				else if(vectorEstados[jugadorObjetivo].correrActual != 0)
					vectorEstados[jugadorObjetivo].correrActual = (int) Math.Ceiling(vectorEstados[jugadorObjetivo].andarActual * 1.5);
						
			}

			// Controla movimiento del mech
			private bool puedeLlegar(tipoMov tipoMovimiento, int filOrig, int colOrig, int ladoOrig, int filDest, int colDest, int ladoDest, bool inicioEnSuelo, int puntosMov, ref String msgFallo)
			{
				// acumuladorMov is the running route cost, and filActual, colActual and ldvActual
				// are the simulated position and facing. finMov tracks whether the mech is prone
				// as the route is replayed, starting from inicioEnSuelo.
				int acumuladorMov=0, filActual=filOrig, colActual=colOrig, ldvActual=ladoOrig;
				bool movimientoValido=true; 
				string movActual;
				int cantMov = 0;
				bool finMov = inicioEnSuelo;
				int cantLevantarse = 1;
				// msgFallo is cleared here and is set only on the paths that return false.
				msgFallo="";

				// Posición inicial mech
				vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Add(new ParteMovimiento("Nada",filActual,colActual,ldvActual,0));

				// Salto
				if(tipoMovimiento == tipoMov.Saltar)
				{
					// The jump test takes the highest level among the line-of-sight hexes from
					// HexagonosLdV and the destination hex.
					ArrayList listaLdV = mapaJuego.HexagonosLdV(filOrig,colOrig,mapaJuego.MapaHex[filOrig,colOrig].Nivel,
							filDest,colDest,mapaJuego.MapaHex[filDest,colDest].Nivel);
					int mayorNivelLdV = mapaJuego.MapaHex[filDest,colDest].Nivel;
					foreach(Point p in listaLdV)
					{
						Hexagono h = mapaJuego.MapaHex[p.X,p.Y];
						if(h.Nivel>mayorNivelLdV)
							mayorNivelLdV = h.Nivel;
					}
					// A river hex without a road counts one level lower as the take-off height.
					int nivelHexOrigen = mapaJuego.MapaHex[filOrig,colOrig].Nivel;
					if(!mapaJuego.MapaHex[filOrig,colOrig].ConCarretera && mapaJuego.MapaHex[filOrig,colOrig].ConRio)
						nivelHexOrigen--;
					int movimientoNecesario = Mapa.distanciaHexagonos(filOrig,colOrig,filDest,colDest);

					//Todo OK
					if(mayorNivelLdV - nivelHexOrigen <= puntosMov)
					{
						// This uses the stored enSuelo state of the current player, not the
						// inicioEnSuelo parameter.
						if(vectorEstados[Jugador].enSuelo)
						{
							msgFallo = "Estas en el suelo, no puedes saltar." + Environment.NewLine + "Inténtelo de nuevo.";
							return false;
						}
						else if(puntosMov >= movimientoNecesario)
						{
							// A jump adds a single step to the list and, unlike walking, records
							// its cost in puntosConsumidos; it does not set
							// MovimientoTurno.enSuelo.
							vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Add(new ParteMovimiento("Saltar",filDest,colDest,ladoDest,movimientoNecesario));
							vectorEstados[Jugador].MovimientoTurno.puntosConsumidos = movimientoNecesario;
							return true;
						}
						else
						{
							msgFallo = "Casilla destino demasiado alejada." + Environment.NewLine + "Inténtelo de nuevo.";
							return false;
						}

					}
					else
					{
						msgFallo = "La línea de salto atraviesa un hexágono demasiado elevado" + System.Environment.NewLine +
							"para los puntos de movimiento de que dispones saltando." + System.Environment.NewLine + 
							"Inténtelo de nuevo.";
						return false;
					}

				}
				else // Mech no salta
				{
					// Each order name is paired with vectorCantidadMovimiento at the same index.
					// An empty or null name ends the list by setting movimientoValido to false,
					// which only stops the loop; validation continues after it.
					for(int i=0;i<datosAccionMov.vectorMovimiento.Length && movimientoValido!=false;i++) //Se lee cada movimiento de los puntos de
					{																					// movimientos disponibles
						movActual = datosAccionMov.vectorMovimiento[i];
						if(movActual=="" || movActual==null) // No hay acción, fin de la lista de movimientos
							movimientoValido=false;
						else
						{
							// For moves the quantity is a repeat count. For "Levantarse" it is the
							// facing to stand up into. For "Cuerpo a Tierra" it is not read, and
							// cantMov keeps the previous value.
							if(movActual!="Levantarse" && movActual!="Cuerpo a Tierra")
								cantMov = datosAccionMov.vectorCantidadMovimiento[i];
							else
								if(movActual=="Levantarse") // Si se quiere levantar comprobar puede levantarse
								{
									if(!vectorEstados[Jugador].puedeLevantarse)
									{
										msgFallo = "El mech no puede levantarse." + System.Environment.NewLine + "Cambie de acción.";
										return false;
									}
									else
										cantLevantarse = datosAccionMov.vectorCantidadMovimiento[i];
								}

							if(movActual=="Levantarse" || movActual=="Cuerpo a Tierra")
							{
								int penaMov = 0;
								if(movActual=="Levantarse")
								{
									if(!finMov)
									{
										msgFallo = "El mech no puede Levantarse si no está en el suelo." + System.Environment.NewLine +
											"Cambie de movimiento.";
										return false;
									}
									// Standing up costs 2 and ends the prone state. With either
									// leg inoperative, a cost still below puntosMov is raised to
									// puntosMov - 1. For example, 5 points with 2 spent becomes 4
									// spent.
									acumuladorMov+= 2;
									penaMov = 2;
									finMov = false;
									ldvActual = cantLevantarse;
									if(!vectorEstados[Jugador].parteMechOperativa[(int) partesMech.PD] || !vectorEstados[Jugador].parteMechOperativa[(int) partesMech.PI])
										if(acumuladorMov < puntosMov)
											acumuladorMov = puntosMov-1;
								}
								if(movActual=="Cuerpo a Tierra")
								{
									if(finMov)
									{
										msgFallo = "El mech no puede echarse Cuerpo a Tierra si ya está en el suelo." + System.Environment.NewLine +
											"Cambie de movimiento.";
										return false;
									}
									// Going prone costs 1 and marks the mech as on the ground for
									// the rest of the replay.
									acumuladorMov++;
									penaMov = 1;
									finMov = true;
								}

								// Going over budget is still allowed for the first order only.
								// That is when the list holds just the starting entry, the mech
								// has not fallen this turn and it has at least one point. The step
								// is then recorded with cost 1.
								if(acumuladorMov>puntosMov)
								{	
									if(vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Count == 1 && 
										!vectorEstados[Jugador].caidaTurno && puntosMov>0)
									{
										vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Add(new ParteMovimiento(movActual,filActual,colActual,ldvActual,1));
									}
									else
									{
										msgFallo = "La ruta especificada consume más puntos" + System.Environment.NewLine + 
											"de movimiento de los disponibles." + System.Environment.NewLine + 
											"Inténtelo de nuevo.";
										return false;
									}
								}
								else
									vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Add(new ParteMovimiento(movActual,filActual,colActual,ldvActual,penaMov));
							}
							else  // Movimiento normal
							{	
								// Each repetition of a step is costed and recorded separately, so
								// "Adelante" with quantity 3 adds three entries.
								for(int j=0;j<cantMov;j++)
								{
								    int penaMov = 0;
									// A prone mech may still turn left or right, but moving
									// forward or backward is rejected until it stands up.
									if(finMov)
										if(movActual == "Adelante" || movActual == "Atras")
										{
											msgFallo = "El mech no puede ir ni hacia Adelante ni hacia Atras porque está en el suelo." + System.Environment.NewLine +
												"Para ir hacia Adelante o hacia Atras primiero debe Levantarse.";
											return false;
										}
									int filAnterior = filActual;
									int colAnterior = colActual;
									int ldvAnterior = ldvActual;
									
									if(movActual == "Adelante" || movActual == "Atras") // Si movimiento es andar, hay que calcular penalización según
									{																			// altura y terrenos misma forma que en PolMapa (en BattleUtil)
										// Moving backward travels in the opposite direction,
										// (facing + 3) % 6, without changing ldvActual. Facing 1
										// moving back goes in direction 4.
										if(movActual == "Atras")
											ldvAnterior = (ldvActual+3)%6;
										// Columns are offset by parity: for diagonal directions,
										// even columns shift the row only when heading up (1, 5)
										// and odd columns only when heading down (2, 4). Each case
										// checks the map edge before moving.
										switch(ldvAnterior)
										{
											case 0: // Progresivo hacia arriba
												if(filActual == 0)
												{
													msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
														"Inténtelo de nuevo.";
													return false;
												}
												filActual -= 1;
												break;
											case 1: // Progresivo diagonal
												if(colActual%2==0)
												{
													if(filActual == 0 || colActual == mapaJuego.Ancho-1)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													filActual -= 1;
													colActual += 1;
												}
												else
												{
													if(colActual == mapaJuego.Ancho-1)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													colActual += 1;
												}
												break;
											case 2: // Retrogresiva diagonal
												if(colActual%2==0)
												{
													if(colActual == mapaJuego.Ancho-1)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													colActual += 1;
												}
												else
												{
													if(filActual == mapaJuego.Alto-1 || colActual == mapaJuego.Ancho-1)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													filActual += 1;
													colActual += 1;
												}
												break;
											case 3: // Retrogresiva hacia abajo
												if(filActual == mapaJuego.Alto-1)
												{
													msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
														"Inténtelo de nuevo.";
													return false;
												}
												filActual += 1;
												break;
											case 4: // Retrogresiva diagonal
												if(colActual%2==0)
												{
													if(colActual == 0)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													colActual -= 1;
												}
												else
												{
													if(filActual == mapaJuego.Alto-1 || colActual == 0)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													filActual += 1;
													colActual -= 1;
												}
												break;
											case 5: // Progresiva diagonal
												if(colActual%2==0)
												{
													if(filActual == 0 || colActual == 0)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													filActual -= 1;
													colActual -= 1;
												}
												else
												{
													if(colActual == 0)
													{
														msgFallo = "La ruta especificada se sale del mapa." + System.Environment.NewLine +
															"Inténtelo de nuevo.";
														return false;
													}
													colActual -= 1;
												}
												break;
										}
										
										//Comprobar que no hay nadie en la casilla destino
										for(int numJugador=0;numJugador<vectorEstados.Length;numJugador++) 
											if(numJugador != Jugador)
												if(colActual == vectorEstados[numJugador].columnaMapa && 
													filActual == vectorEstados[numJugador].filaMapa)
												{
													msgFallo = "Una de las casillas de la ruta" + System.Environment.NewLine +
														"está ocupada actualmente por otro Mech." + System.Environment.NewLine +
														"Inténtelo de nuevo.";
													return false;
												}

										//Calcular el coste en puntos de movimiento de la casilla a la que se entra
										Hexagono hexagonoInicial = mapaJuego.MapaHex[filAnterior,colAnterior];
										Hexagono hexagonoFinal = mapaJuego.MapaHex[filActual,colActual];
										tipoTerreno terrenoHexagonoFinal = hexagonoFinal.TerrenoFinal;
										if(terrenoHexagonoFinal == tipoTerreno.Pavimento || (hexagonoInicial.Carretera[ldvAnterior] && hexagonoFinal.Carretera[(ldvAnterior+3)%6]))
										{
											acumuladorMov++;
											penaMov++;
										}
										else if(terrenoHexagonoFinal == tipoTerreno.Hierba && !hexagonoFinal.ConRio)
										{
											acumuladorMov++;
											penaMov++;
										}
										else if(terrenoHexagonoFinal == tipoTerreno.Agua || hexagonoFinal.ConRio)
										{
											// Running into water at level -1 or below, or into any
											// river hex, is rejected.
											if(tipoMovimiento == tipoMov.Correr)
												if(hexagonoFinal.Nivel <= -1 || hexagonoFinal.ConRio)
												{
													msgFallo = "No se puede entrar en un hexágono con agua de nivel <= -1 si se corre."
														+ System.Environment.NewLine + "Inténtelo de nuevo.";
													return false;
												}
											// Depth is the hex level, made one lower by a river.
											// At level 0 or below, depth 0 costs 1, depth -1 costs
											// 2 and depth -2 or below costs 4. A river hex above
											// level 0 costs 2. For example, a level-0 river hex
											// has depth -1 and costs 2.
											int profundidad = hexagonoFinal.Nivel;
											if(hexagonoFinal.ConRio)
												profundidad--;
											if(hexagonoFinal.Nivel <= 0)
											{
												if(profundidad == 0)
												{
													acumuladorMov++;
													penaMov++;
												}
												if(profundidad == -1)
												{
													acumuladorMov+=2;
													penaMov+=2;
												}
												if(profundidad <= -2)
												{
													acumuladorMov+=4;
													penaMov+=4;
												}
											}
											else if(hexagonoFinal.ConRio)
											{
												acumuladorMov+=2;
												penaMov+=2;
											}
										}
										else if(terrenoHexagonoFinal == tipoTerreno.Pantano)
										{
											acumuladorMov+=2;
											penaMov+=2;
										}

										// Off a continuous road, a change in level is refused when
										// backing up, costs one point per level up to 2, and is
										// refused beyond that. For example, climbing from level 0
										// onto level-2 grass costs 1 + 2 = 3.
										if(hexagonoFinal.Nivel != hexagonoInicial.Nivel)
											if(!hexagonoInicial.Carretera[ldvAnterior] || !hexagonoFinal.Carretera[(ldvAnterior+3)%6])
											{
												if(movActual == "Atras")
												{
													msgFallo = "No se puede cambiar de elevación moviendose hacia atrás." + System.Environment.NewLine +
														"Inténtelo de nuevo.";
													return false;
												}
												int difNiveles = Math.Abs(hexagonoFinal.Nivel - hexagonoInicial.Nivel);
												if(difNiveles <= 2)
												{
													acumuladorMov+=difNiveles;
													penaMov+=difNiveles;
												}
												else
												{
													msgFallo = "La ruta especificada implica un cambio" + System.Environment.NewLine +
														"de elevación de más de dos niveles." + System.Environment.NewLine +
														"Inténtelo de nuevo.";
													return false;
												}
											}
										// Objects in the entered hex add cost only off-road:
										// rubble or a collapsed building 1, light woods 1, dense
										// woods 2.
										if(!hexagonoInicial.Carretera[ldvAnterior] || !hexagonoFinal.Carretera[(ldvAnterior+3)%6])
										{
											tipoObjeto objeto = hexagonoFinal.Objeto;
											if(objeto == tipoObjeto.Escombros || hexagonoFinal.edificioDerrumbado)
											{
												acumuladorMov++;
												penaMov++;
											}
											else if(objeto == tipoObjeto.BosqueLigero)
											{
												acumuladorMov++;
												penaMov++;
											}
											else if(objeto == tipoObjeto.BosqueDenso)
											{
												acumuladorMov+=2;
												penaMov+=2;
											}
										}
									}
									// Each turn step changes the facing by one with wrap-around
									// (left from 0 gives 5, right from 5 gives 0) and costs 1.
									if(movActual=="Izquierda")
									{
										ldvActual = ((ldvActual-1)>=0?(ldvActual-1):(ldvActual - 1 + 6));
										acumuladorMov++;
										penaMov++;
									}
									if(movActual=="Derecha")
									{
										ldvActual = ((ldvActual+1)%6);	
										acumuladorMov++;
										penaMov++;
									}

									// The same first-order exception as for standing and going
									// prone applies, but here the step's own cost is recorded.
									if(acumuladorMov>puntosMov)
									{
										if(vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Count == 1 && 
											!vectorEstados[Jugador].caidaTurno && puntosMov>0)
										{
											vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Add(new ParteMovimiento(movActual,filActual,colActual,ldvActual,penaMov));
										}
										else
										{
											msgFallo = "La ruta especificada consume más puntos" + System.Environment.NewLine +
												"de movimiento de los disponibles." + System.Environment.NewLine +
												"Inténtelo de nuevo.";
											return false;										
										}
									}
									else
										vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Add(new ParteMovimiento(movActual,filActual,colActual,ldvActual,penaMov));
								}
							}
						}
					}
					//Verificar que la última posición es la que había elegido
					if(filDest==filActual && colDest == colActual && ladoDest==ldvActual)
					{
						if(acumuladorMov<=puntosMov)
						{
							vectorEstados[Jugador].MovimientoTurno.enSuelo = finMov;
							return true;
						}
						else if(vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.Count == 2 && puntosMov>0 
								&& !vectorEstados[Jugador].caidaTurno)
						{
							vectorEstados[Jugador].MovimientoTurno.enSuelo = finMov;
							return true;
						}
						else
						{
							msgFallo = "La ruta especificada consume más puntos" + System.Environment.NewLine +
								"de movimiento de los disponibles." + System.Environment.NewLine +
								"Inténtelo de nuevo.";
							return false;
						}
					}
					else
					{
						msgFallo = "La ruta especificada no conduce a" + System.Environment.NewLine +
							"la casilla de destino especificada." + System.Environment.NewLine +
							"Inténtelo de nuevo.";
						return false;
					}
				}
		}
	
			/// <summary>
			/// Returns true when the MASC roll succeeds and false when it fails, changing the
			/// mech's actuators and check state on failure.
			/// </summary>
			public bool chequeoMASC(int jugadorObjetivo)
			{
				// Obtención del número mínimo a sacar para que el MASC funcione
				int minimoSacar = int.MaxValue;
				// The threshold rises with turnosMasc: 1→3, 2→4, 3→6, 4→10. Any other value keeps
				// int.MaxValue, so the roll always fails.
				switch(vectorEstados[jugadorObjetivo].turnosMasc)
				{
					case 1:
						minimoSacar = 3;
						break;
					case 2:
						minimoSacar = 4;
						break;
					case 3:
						minimoSacar = 6;
						break;
					case 4:
						minimoSacar = 10;
						break;
				}
				// Two six-sided dice: Next(1,7) gives 1–6, so the sum is 2–12. For example,
				// turnosMasc 3 with a roll of 5 fails.
				int sacado = generador.Next(1,7) + generador.Next(1,7);
				
				if(sacado < minimoSacar) //la MASC falla
				{
					EventoTextoLog("\t\t  El MASC ha fallado. Actuadores de las piernas se congelados." + System.Environment.NewLine);
					// The actuator states are read before any hip is disabled below, so the foot
					// checks further down use the states from before this failure.
					bool caderaIzqOp=true, piernaIzqOp=true, musloIzqOp=true, pieIzqOp=true, caderaDerOp=true,
						piernaDerOp=true, musloDerOp=true, pieDerOp=true;
				
					int contadorPartes = 8;
					for(int numActuador=0;numActuador<vectorEstados[jugadorObjetivo].mech.NumActuadores && contadorPartes>0;numActuador++)
						if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Cadera")
						{
							contadorPartes--;
							if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
								caderaIzqOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
							else
								caderaDerOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						}
						else if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Pierna")
						{
							contadorPartes--;
							if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
								piernaIzqOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
							else
								piernaDerOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						}
						else if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Muslo")
						{
							contadorPartes--;
							if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
								musloIzqOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
							else
								musloDerOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						}
						else if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Nombre == "Pie")
						{
							contadorPartes--;
							if(vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Loc == (int) partesMech.PI)
								pieIzqOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
							else
								pieDerOp = vectorEstados[jugadorObjetivo].mech.Actuadores[numActuador].Operativo;
						}

					// Each leg whose hip still works has its first "Cadera" slot marked as hit and
					// its linked actuator made inoperative.
					if(caderaDerOp)
					{
						bool caderaDer = false;
						for(int i=0;i<vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD].Length && !caderaDer;i++)
							if(vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD][i].Nombre == "Cadera")
							{
								vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD][i].Impactado = true;
								vectorEstados[jugadorObjetivo].mech.Actuadores[vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PD][i].IndiceActuador].Operativo = false;
								caderaDer = true;
							}
						// modChequeosGeneral is a stored field, so these changes persist. It loses
						// 1 for each missing foot, leg or thigh actuator in this leg and then
						// gains 2. A missing foot with the other foot intact also clears movement
						// check flag 2.
						if(!pieDerOp)
						{
							vectorEstados[jugadorObjetivo].modChequeosGeneral-=1;
							if(pieIzqOp)
								vectorEstados[jugadorObjetivo].vectorChequeosMovimientos[2] = false;
						}
						if(!piernaDerOp)
							vectorEstados[jugadorObjetivo].modChequeosGeneral-=1;
						if(!musloDerOp)
							vectorEstados[jugadorObjetivo].modChequeosGeneral-=1;
						vectorEstados[jugadorObjetivo].modChequeosGeneral+=2;
						// Each leg's piloting check uses the accumulated modifier. When both hips
						// fail, the left check includes the right leg's changes as well.
						int baseCheq = vectorEstados[jugadorObjetivo].modChequeosGeneral;
						// Chequeo de caída por fallo de MASC
						bool mechCae = chequeoDePilotaje(jugadorObjetivo,baseCheq,vectorEstados[jugadorObjetivo].filaMapa,vectorEstados[jugadorObjetivo].columnaMapa);				
					}
					// The left leg repeats the right-leg steps, reading the other leg's foot for
					// the flag 2 decision.
					if(caderaIzqOp)
					{
						bool caderaIzq = false;
						for(int i=0;i<vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI].Length && !caderaIzq;i++)
							if(vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI][i].Nombre == "Cadera")
							{
								vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI][i].Impactado = true;
								vectorEstados[jugadorObjetivo].mech.Actuadores[vectorEstados[jugadorObjetivo].mech.Slots[(int) partesMech.PI][i].IndiceActuador].Operativo = false;
								caderaIzq = true;
							}
						if(!pieIzqOp)
						{
							vectorEstados[jugadorObjetivo].modChequeosGeneral-=1;
							if(pieDerOp)
								vectorEstados[jugadorObjetivo].vectorChequeosMovimientos[2] = false;
						}
						if(!piernaIzqOp)
							vectorEstados[jugadorObjetivo].modChequeosGeneral-=1;
						if(!musloIzqOp)
							vectorEstados[jugadorObjetivo].modChequeosGeneral-=1;
						vectorEstados[jugadorObjetivo].modChequeosGeneral+=2;
						int baseCheq = vectorEstados[jugadorObjetivo].modChequeosGeneral;
						// Chequeo de caída por fallo de MASC
						bool mechCae = chequeoDePilotaje(jugadorObjetivo,baseCheq,vectorEstados[jugadorObjetivo].filaMapa,vectorEstados[jugadorObjetivo].columnaMapa);
					}

					// After a failure both kicks are blocked and movement check flags 0 and 1 are
					// set, whether or not any hip was changed.
					vectorEstados[jugadorObjetivo].puedeAtacarPatadasI = vectorEstados[jugadorObjetivo].puedeAtacarPatadasD = false;
					vectorEstados[jugadorObjetivo].vectorChequeosMovimientos[1] = vectorEstados[jugadorObjetivo].vectorChequeosMovimientos[0] = true;
					return false;
				}
				else		
				{
					EventoTextoLog("\t\t  El MASC ha funcionado correctamente." + System.Environment.NewLine);
					return true;
				}
			}
		#endregion

	}
}
