/*
 * Closes one player's turn. It applies the end-of-turn choices held in
 * vectorEstados[Jugador].FinTurno: ammunition ejection, switching heat sinks on or off, and
 * dropping a club. It then rolls for the pilot's consciousness, counts down the burning timer and
 * refreshes the view through events. Finally it moves on to the next player or closes the round.
 * Ejection works in two steps: ammunition marked in one call is queued, and is only removed on
 * that player's next call.
 */
using System;
using System.Collections.Generic;

namespace BattleTech
{
    public partial class Juego
    {
        private static string directorioAplicacion = System.Windows.Forms.Application.StartupPath;

        /// <summary>Método que finaliza el turno de un jugador</summary>
        public void aceptarFinalTurnoJugador()
        {
            // The flag for a club taken this turn is cleared here, so it never carries over into
            // the player's next turn.
            if (vectorEstados[Jugador].cogioGarroteTurno) vectorEstados[Jugador].cogioGarroteTurno = false;

            // Procesar los cambios en el estado del Mech:

            if (vectorEstados[Jugador].FinTurno != null)
            {
                // MUNICION:
                if (vectorEstados[Jugador].listaMunicionExpulsar.Count > 0)
                {
                    // The ammunition handled here was queued on the previous call for this player,
                    // so an ejection takes effect one turn after it was chosen.
                    System.Collections.IEnumerator ie = vectorEstados[Jugador].listaMunicionExpulsar.GetEnumerator();
                    while (ie.MoveNext())
                    {
                        InfoEquipo item = (InfoEquipo)ie.Current;
                        // Items that are not operative are skipped, but they still leave the queue
                        // when it is cleared below.
                        if (item.Operativo)
                        {
                            EventoTextoLog("\t\t  >> " + item.ToString() + " expulsada." + Environment.NewLine);
                            // The item's position in Equipo is found by reference; if it is
                            // absent, indiceMunicion stays -1.
                            int indiceMunicion = -1;
                            for (int i = 0; i < vectorEstados[Jugador].mech.NumEquipo && indiceMunicion == -1; i++)
                                if (vectorEstados[Jugador].mech.Equipo[i] == item)
                                    indiceMunicion = i;
                            bool encontrado = false;
                            // The search stops at the first matching slot, so only one slot in the
                            // item's location is emptied.
                            for (int i = 0; i < vectorEstados[Jugador].mech.Slots[item.Loc].Length && !encontrado; i++)
                            {
                                if (vectorEstados[Jugador].mech.Slots[item.Loc][i].IndiceEquipo == indiceMunicion)
                                {
                                    encontrado = true;
                                    vectorEstados[Jugador].mech.Slots[item.Loc][i].Clase = claseSlot.NADA;
                                }
                            }
                            item.Clase = claseSlot.NADA;
                        }
                    }
                    // The queue is emptied whether or not each item was operative.
                    vectorEstados[Jugador].listaMunicionExpulsar.Clear();
                }
                // vectorExpulsadas is read with vectorMunicion's indices, so it must be at least
                // as long.
                for (int i = 0; i < vectorEstados[Jugador].FinTurno.vectorMunicion.Length; i++)
                    if (vectorEstados[Jugador].FinTurno.vectorExpulsadas[i])
                    {
                        vectorEstados[Jugador].listaMunicionExpulsar.Add(vectorEstados[Jugador].FinTurno.vectorMunicion[i]);
                        EventoTextoLog("\t\t  >> " + vectorEstados[Jugador].FinTurno.vectorMunicion[i].ToString() +
                            " preparada para ser expulsada." + Environment.NewLine);
                    }
                // RADIADORES:
                if (configJuego.ApagarRadiadores && configJuego.FaseCalor)
                {
                    // Switching on adds to Radiadores and takes from radiadoresApagados, and
                    // switching off does the reverse. No bounds are checked here, and this only
                    // happens when both ApagarRadiadores and FaseCalor are set.
                    if (vectorEstados[Jugador].FinTurno.numRadiadoresEncender > 0)
                    {
                        vectorEstados[Jugador].mech.Radiadores += vectorEstados[Jugador].FinTurno.numRadiadoresEncender;
                        vectorEstados[Jugador].radiadoresApagados -= vectorEstados[Jugador].FinTurno.numRadiadoresEncender;
                        EventoTextoLog("\t\t  >> " + vectorEstados[Jugador].FinTurno.numRadiadoresEncender.ToString() + " radiadores encendidos." + Environment.NewLine);
                    }
                    if (vectorEstados[Jugador].FinTurno.numRadiadoresApagar > 0)
                    {
                        vectorEstados[Jugador].mech.Radiadores -= vectorEstados[Jugador].FinTurno.numRadiadoresApagar;
                        vectorEstados[Jugador].radiadoresApagados += vectorEstados[Jugador].FinTurno.numRadiadoresApagar;
                        EventoTextoLog("\t\t  >> " + vectorEstados[Jugador].FinTurno.numRadiadoresApagar.ToString() + " radiadores apagados." + Environment.NewLine);
                    }
                }
                // GARROTE:
                if (vectorEstados[Jugador].FinTurno.soltarGarrote)
                {
                    vectorEstados[Jugador].conGarrote = false;
                    vectorEstados[Jugador].cogioGarroteTurno = false;
                    // Only a club of type 0 goes back onto the hex so it can be picked up again;
                    // any other type is not added to NumGarrotes.
                    if (vectorEstados[Jugador].tipoGarrote == 0)
                    {
                        mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].NumGarrotes++;
                        // The hex is first reported as modified and then repainted.
                        EventoHexagonoModificado(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                        EventoPintarHexagono(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                    }
                    EventoTextoLog("\t\t  >> Garrote soltado." + Environment.NewLine);
                }
                // Quitar las pantallas que indican las situaciones excepcionales haber ocurrido en el turno anterior:
                EventoQuitarControl();
            }

            // Actualizar el estado y los datos del Mech:
            if (vectorEstados[Jugador].mechOperativo)
            {
                // At the close of the turn, the torso facing is reset to match the hex facing.
                vectorEstados[Jugador].ladoTorso = vectorEstados[Jugador].ladoHex;
                if (!vectorEstados[Jugador].mechWarrior.consciente)
                {
                    // The pilot rolls 2d6 and needs at least wounds*2+1, except at 4 wounds, where
                    // 10 is needed. For example, 2 wounds need 5, and 4 wounds need 10 rather than
                    // 9.
                    int tirada = generador.Next(1, 7) + generador.Next(1, 7);
                    int valor = (vectorEstados[Jugador].mechWarrior.heridas != 4) ?
                        vectorEstados[Jugador].mechWarrior.heridas * 2 + 1 : 10;
                    if (tirada >= valor)
                    {
                        vectorEstados[Jugador].mechWarrior.consciente = true;
                        EventoTextoLog("\t\t  El MechWarrior ha recuperado la consciencia." + Environment.NewLine);
                    }
                    else
                        EventoTextoLog("\t\t  El MechWarrior sigue inconsciente." + Environment.NewLine);
                }
                else
                    EventoTextoLog("\t\t  El MechWarrior está consciente." + Environment.NewLine);

                // Me ocupo del turno del fuego de kilos y kilos de munición
                if (vectorEstados[Jugador].mechArdiendo)
                {
                    // The counter is only decremented while it is above 0, and the fire stops on
                    // the call that finds it at 0. For example, a value of 2 keeps the Mech
                    // burning through two more calls and the fire stops on the third.
                    if (vectorEstados[Jugador].turnosArdiendo == 0)
                    {
                        vectorEstados[Jugador].mechArdiendo = false;
                        EventoTextoLog("\t\t  El Mech ha dejado de arder." + Environment.NewLine);
                    }
                    else vectorEstados[Jugador].turnosArdiendo--;
                }

                // The state-changed event is skipped when ultimoTurno is -1, while the form is
                // refreshed in every case.
                if (vectorEstados[Jugador].ultimoTurno != -1)
                    EventoEstadoMechModificado(Jugador, ref vectorEstados[Jugador]);
                EventoActualizarFormulario(Jugador, ref vectorEstados[Jugador]);
            }
            // Comprobar el siguiente jugador y el fin del juego
            if (indiceJugador < numJugadores - 1)
            {
                // faseFinalTurnoJugador runs the end-of-turn phase for the next index, which leads
                // back here for that player.
                indiceJugador++;
                faseFinalTurnoJugador();
            }
            else
            {
                // The game-end check runs only after the last player has closed: at most one
                // operative Mech ends the game.
                if (jugadoresOperativos <= 1)
                    terminarJuego();
                else
                {
                    // Fire spreads once per round, before the index is reset and the initiative
                    // phase starts again.
                    if (configJuego.Incendios)
                        propagarFuegos();
                    indiceJugador = 0;
                    pintarMechsMapa();
                    faseIniciativa();
                }
            }
        }

        private void terminarJuego()
        {
            int i = 0;
            // Every player's form is refreshed, including those whose Mech is no longer operative.
            for (; i < numJugadores; i++)
                EventoActualizarFormulario(i, ref vectorEstados[i]);
            pintarMechsMapa();
            EventoTextoLog(Environment.NewLine + "JUEGO TERMINADO. RESULTADOS:" + Environment.NewLine);
            // With a server, the client names are shown, and players who are not operative with
            // ultimoTurno at -1 are left off the results. Without a server, every player who is
            // not operative is listed with their last turn and phase.
            if (FServidor != null)
            {
                for (int j = 0; j < numJugadores; j++)
                    if (vectorEstados[j].mechOperativo)
                        EventoTextoLog("\t- Jugador " + j + " (" + vectorClientes[j].cliente.nombre + "): GANADOR." + Environment.NewLine);
                    else if (vectorEstados[j].ultimoTurno != -1)
                        EventoTextoLog("\t- Jugador " + j + " (" + vectorClientes[j].cliente.nombre + "): Último turno: " +
                            vectorEstados[j].ultimoTurno.ToString() + ", última fase: " + vectorEstados[j].ultimaFase.ToString() + "." + Environment.NewLine);
            }
            else
            {
                for (int j = 0; j < numJugadores; j++)
                    if (vectorEstados[j].mechOperativo)
                        EventoTextoLog("\t- Jugador " + j + ": GANADOR." + Environment.NewLine);
                    else
                        EventoTextoLog("\t- Jugador " + j + ": Último turno: " + vectorEstados[j].ultimoTurno.ToString() +
                        ", última fase: " + vectorEstados[j].ultimaFase.ToString() + "." + Environment.NewLine);
            }

            // The phase is set to FinJuego before EventoJuegoTerminado is raised, so its handlers
            // already see the game as finished.
            faseActual = faseJuego.FinJuego;
            EventoJuegoTerminado();
        }
    }
}
