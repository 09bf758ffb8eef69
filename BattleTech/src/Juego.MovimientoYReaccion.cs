/*
 * Applies a player's accepted movement to their mech and then drives the turn's phases from
 * movement through reaction into weapon attacks. aceptarMovimientoJugador updates position,
 * facing, distance, movement points, falls, bogging and burning for a stand-still, jump, walk or
 * run, adds movement heat, logs the result, and then moves on to the next player or starts the
 * reaction phase. Reaction walks vectorNumerosJugador from the last index down to 0, and weapon
 * attacks walk it from 0 upward. Each phase method calls itself recursively for the next index and
 * hands off to the next phase at the end. All of them share the Jugador, indiceJugador and
 * vectorEstados fields, so each accept method acts on whichever player Jugador holds when the
 * phase step gives control to that player.
 */
using System;
using System.Collections;

namespace BattleTech
{
    public partial class Juego
    {
        /// <summary>
        /// Finalises the current player's movement from MovimientoTurno. It may return early and
        /// give control back after a fall; otherwise it always ends by advancing indiceJugador,
        /// ending the game, or starting the reaction phase.
        /// </summary>
        public void aceptarMovimientoJugador()
        {
            // Running with usarMASC adds one to the MASC counter, and any other movement takes one
            // away, never going below 0. For example, two MASC turns followed by a walk leave
            // turnosMasc at 1.
            if (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Correr && vectorEstados[Jugador].MovimientoTurno.usarMASC)
                vectorEstados[Jugador].turnosMasc++;
            else if (vectorEstados[Jugador].turnosMasc > 0) vectorEstados[Jugador].turnosMasc--;

            // Standing still clears the fall flag and the distance but leaves position, facing and
            // the remaining walk and run points untouched, since the points switch below has no
            // case for Inmovil.
            if (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Inmovil)
            {
                vectorEstados[Jugador].caidaTurno = false;
                vectorEstados[Jugador].distanciaRecorrida = 0;
            }
            else if (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Saltar)
            {
                // A jump costs one point per hex of straight-line distance, whatever the terrain
                // in between. For example, a destination 4 hexes away adds 4 to distanciaRecorrida
                // and sets puntosMovConsumidos to 4.
                int distAux = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa,
                    vectorEstados[Jugador].MovimientoTurno.filaDestino, vectorEstados[Jugador].MovimientoTurno.columnaDestino);

                vectorEstados[Jugador].distanciaRecorrida += distAux;
                vectorEstados[Jugador].puntosMovConsumidos = distAux;
                // The position is moved to the destination before the hex label is built further
                // down, so the jump's log messages name the landing hex.
                vectorEstados[Jugador].filaMapa = vectorEstados[Jugador].MovimientoTurno.filaDestino;
                vectorEstados[Jugador].columnaMapa = vectorEstados[Jugador].MovimientoTurno.columnaDestino;
                vectorEstados[Jugador].ladoHex = vectorEstados[Jugador].MovimientoTurno.ladoDestino;
                // After a jump, the torso always faces the same side as the legs.
                vectorEstados[Jugador].ladoTorso = vectorEstados[Jugador].MovimientoTurno.ladoDestino;
                vectorEstados[Jugador].enSuelo = vectorEstados[Jugador].MovimientoTurno.enSuelo;
                vectorEstados[Jugador].caidaTurno = false;

                Hexagono destino = mapaJuego.MapaHex[vectorEstados[Jugador].MovimientoTurno.filaDestino, vectorEstados[Jugador].MovimientoTurno.columnaDestino];

                // A collapsed building no longer counts as a building, so it cannot collapse
                // again, and its hex can still trigger bogging and the rubble modifiers.
                bool Edificio = false;
                if (!destino.edificioDerrumbado)
                    if (destino.Objeto == tipoObjeto.EdificioLigero || destino.Objeto == tipoObjeto.EdificioMedio || destino.Objeto == tipoObjeto.EdificioPesado ||
                        destino.Objeto == tipoObjeto.EdificioReforzado || destino.Objeto == tipoObjeto.Bunker)
                        Edificio = true;

                // The building collapses when its FCEdificio is below the mech's tonnage (for
                // example, 40 against a 50-ton mech). The mech then counts as fallen, and the
                // landing check, bogging and fire handling in the else branch are all skipped.
                if (Edificio && configJuego.DerrumbarEdificios && destino.FCEdificio < vectorEstados[Jugador].mech.Tons)
                {
                    vectorEstados[Jugador].caidaTurno = true;
                    derrumbarEdificio(vectorEstados[Jugador].MovimientoTurno.filaDestino, vectorEstados[Jugador].MovimientoTurno.columnaDestino);
                }

                else
                {
                    // The label is the 1-based column followed by the 1-based row, with each
                    // zero-padded to two digits. For example, column index 4 and row index 11 give
                    // "0512".
                    string hex = "";
                    if (vectorEstados[Jugador].columnaMapa < 9) hex += "0";
                    hex += Convert.ToString(vectorEstados[Jugador].columnaMapa + 1);
                    if (vectorEstados[Jugador].filaMapa < 9) hex += "0";
                    hex += Convert.ToString(vectorEstados[Jugador].filaMapa + 1);

                    if (configJuego.ChequeosPilotaje)
                    {
                        // A landing check is needed for a destination without road that has
                        // rubble, a collapsed building, water at level -1 or deeper, or a river at
                        // level 0 or above. It is also forced when flag index 2 is set; that slot
                        // is used for jumps, while walking and running use 0 and 1 further down.
                        bool ChequeoRealizado = false;
                        if (!destino.ConCarretera)
                            if (destino.Objeto == tipoObjeto.Escombros || destino.edificioDerrumbado || (destino.TerrenoFinal == tipoTerreno.Agua && destino.Nivel <= -1) ||
                                (destino.Nivel >= 0 && destino.ConRio)) ChequeoRealizado = true;
                        if (ChequeoRealizado || vectorEstados[Jugador].vectorChequeosMovimientos[2])
                        {
                            // The water modifiers apply only when TerrenoFinal is Agua, because
                            // the else-if belongs to the inner depth test. Level -3 or deeper, or
                            // level -2 with a river, adds 1. Level -1, or a river at level 0 or
                            // above, subtracts 1. Rubble or a collapsed building adds 1.
                            int mod = vectorEstados[Jugador].modChequeosGeneral;
                            if (!destino.ConCarretera)
                            {
                                if (destino.Objeto == tipoObjeto.Escombros || destino.edificioDerrumbado) mod++;
                                if (destino.TerrenoFinal == tipoTerreno.Agua)
                                    if (destino.Nivel <= -3 || (destino.Nivel == -2 && destino.ConRio))
                                        mod++;
                                    else if (destino.Nivel == -1 || (destino.Nivel >= 0 && destino.ConRio)) mod--;
                            }
                            // If the check fails, the mech is marked as fallen but stays at the
                            // landing hex, because its position was already updated.
                            if (!chequeoDePilotaje(Jugador, mod, vectorEstados[Jugador].MovimientoTurno.filaDestino, vectorEstados[Jugador].MovimientoTurno.columnaDestino))
                                vectorEstados[Jugador].caidaTurno = true;
                        }
                    }

                    // After a jump, a standing mech landing in swamp with no building and no road
                    // gets stuck automatically. Walking and running make a 2d6 roll for this
                    // instead.
                    if (!vectorEstados[Jugador].enSuelo && destino.TerrenoFinal == tipoTerreno.Pantano && !Edificio && !destino.ConCarretera)
                    {
                        vectorEstados[Jugador].atascado = true;
                        EventoTextoLog("\t\t  El mech se ha atascado en el hexágono " + hex + "." + Environment.NewLine);
                    }

                    // A burning mech is put out by deep enough water without a road. A prone mech
                    // needs water at level -1 or deeper, or a river at level 0 or above. A
                    // standing mech needs water at level -2 or deeper, or a river at level -1.
                    if (vectorEstados[Jugador].mechArdiendo && !destino.ConCarretera)
                        if ((vectorEstados[Jugador].enSuelo && ((destino.TerrenoFinal == tipoTerreno.Agua && destino.Nivel <= -1) ||
                            (destino.Nivel >= 0 && destino.ConRio))) || (!vectorEstados[Jugador].enSuelo && ((destino.TerrenoFinal == tipoTerreno.Agua &&
                            destino.Nivel <= -2) || (destino.Nivel == -1 && destino.ConRio))))
                        {
                            vectorEstados[Jugador].mechArdiendo = false;
                            EventoTextoLog("\t\t  El mech ha dejado de arder al sumergirse en la casilla " + hex + "." + Environment.NewLine);

                            if (configJuego.Incendios)
                            {
                                // When fires are enabled, putting out the mech adds a DatosFuego
                                // entry for its hex with the current Turno. It then raises the
                                // redraw events and logs the hex as set on fire.
                                listaFuego.Add(new DatosFuego(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, Turno, "Incendiario"));
                                EventoHexagonoModificado(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                                EventoPintarHexagono(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                                EventoTextoLog("\t\t  Hexágono " + hex + ": incendiado." + Environment.NewLine);
                            }
                        }
                }
            }
            else if (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Andar || vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Correr)
            {
                // Only a run with MASC rolls chequeoMASC. If that roll fails, the mech does not
                // move at all, and the else branch below clears every movement counter.
                bool masc = true;
                if (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Correr && vectorEstados[Jugador].MovimientoTurno.usarMASC) masc = chequeoMASC(Jugador);

                if (masc)
                {
                    // The list is walked in pairs. The first element is the starting hex (hex1),
                    // each later element is a step hex2 taken from hex1, and hex1 moves forward at
                    // the end of each step. Once continuar is false, the remaining steps are
                    // neither applied nor charged.
                    IEnumerator en = vectorEstados[Jugador].MovimientoTurno.listaHexagonosMovimiento.GetEnumerator();
                    int cont = 0;

                    ParteMovimiento hex1 = null, hex2 = null;

                    bool continuar = true;
                    while (en.MoveNext() && continuar != false)
                    {
                        if (cont == 0) hex1 = (ParteMovimiento)en.Current;
                        else
                        {
                            hex2 = (ParteMovimiento)en.Current;
                            // Points are added before any check, so a step that fails its check or
                            // causes a collapse is still charged. Only forward and backward steps
                            // add distance; turning, standing up and going prone cost points
                            // without moving.
                            vectorEstados[Jugador].MovimientoTurno.puntosConsumidos += hex2.puntosConsumidos;
                            vectorEstados[Jugador].puntosMovConsumidos += hex2.puntosConsumidos;
                            if (hex2.accion == "Adelante" || hex2.accion == "Atras") vectorEstados[Jugador].distanciaRecorrida += 1;

                            Hexagono destino = mapaJuego.MapaHex[hex2.fila, hex2.columna];
                            Hexagono origen = mapaJuego.MapaHex[hex1.fila, hex1.columna];

                            if (configJuego.ChequeosPilotaje)
                            {
                                bool ChequeoRealizado = false;
                                // Lado por el que sale el mech (hacia atrás, el opuesto al que mira)
                                int ladoMovimiento = (hex2.accion == "Atras") ? (hex2.lado + 3) % 6 : hex2.lado;

                                // The nesting reduces to this: only a forward or backward step is
                                // checked, only when the road does not run through both the exit
                                // side of hex1 and the opposite side of hex2, and only into
                                // rubble, a collapsed building, water at level -1 or deeper, or a
                                // river at level 0 or above. For example, exit side 1 with roads
                                // on origin side 1 and destination side 4 needs no check.
                                if (hex2.accion == "Adelante"
                                 || hex2.accion == "Atras"
                                 || !destino.ConCarretera)
                                    if (hex2.accion != "Adelante"
                                     && hex2.accion != "Atras"
                                     || (!origen.Carretera[ladoMovimiento]
                                     || !destino.Carretera[(ladoMovimiento + 3) % 6]))
                                        if (hex2.accion == "Adelante" || hex2.accion == "Atras") if (destino.Objeto == tipoObjeto.Escombros
                                         || destino.edificioDerrumbado
                                         || (destino.TerrenoFinal == tipoTerreno.Agua && destino.Nivel <= -1)
                                                                                                || (destino.Nivel >= 0 && destino.ConRio)) ChequeoRealizado = true;

                                // A check is also made on every step when the walk flag (index 0)
                                // or the run flag (index 1) applies to this movement type.
                                // Standing up is always checked while piloting checks are enabled.
                                if (ChequeoRealizado
                                 || (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Andar
                                 && vectorEstados[Jugador].vectorChequeosMovimientos[0]
                                 || (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento == tipoMov.Correr
                                 && vectorEstados[Jugador].vectorChequeosMovimientos[1])
                                                                                 || hex2.accion == "Levantarse"))
                                {
                                    int mod = vectorEstados[Jugador].modChequeosGeneral;
                                    int fila = hex2.fila;
                                    int columna = hex2.columna;

                                    // Standing up adds its own modifier. Forward and backward
                                    // steps off-road use the same terrain modifiers as a jump,
                                    // with the water ones again only applying on Agua because of
                                    // the nested else-if.
                                    if (hex2.accion == "Levantarse") mod += vectorEstados[Jugador].modChequeoLevantarse;
                                    else if (hex2.accion == "Adelante" || hex2.accion == "Atras")
                                    {
                                        if (!destino.ConCarretera)
                                        {
                                            if (destino.Objeto == tipoObjeto.Escombros || destino.edificioDerrumbado) mod += 1;

                                            if (destino.TerrenoFinal ==
                                                tipoTerreno.Agua)
                                                if (destino.Nivel <= -3
                                                    || (destino.Nivel == -2
                                                    && destino.ConRio))
                                                    mod += 1;
                                                else if (destino.
                                                        Nivel == -1
                                                    || (destino.Nivel >= 0
                                                     && destino.ConRio))
                                                    mod -= 1;
                                        }

                                        // Effective levels drop by one in a river hex without a
                                        // road. The check is made in hex2 unless hex2 is higher
                                        // than hex1. For example, leaving a level-0 river hex
                                        // (effective -1) for a level-0 hex (effective 0) makes the
                                        // check in the origin hex.
                                        int nivelHexOrigen = mapaJuego.MapaHex[hex1.fila, hex1.columna].Nivel;
                                        if (!mapaJuego.MapaHex[hex1.fila, hex1.columna].ConCarretera) if (mapaJuego.MapaHex[hex1.fila, hex1.columna].ConRio) nivelHexOrigen -= 1;

                                        int nivelHexDestino = destino.Nivel;
                                        if (!destino.ConCarretera) if (destino.ConRio) nivelHexDestino -= 1;

                                        if (nivelHexDestino <= nivelHexOrigen)
                                        {
                                            fila = hex2.fila;
                                            columna = hex2.columna;
                                        }
                                        else
                                        {
                                            fila = hex1.fila;
                                            columna = hex1.columna;
                                        }
                                    }

                                    // A failed check leaves the mech at hex1, because the position
                                    // update below is skipped, and no further steps are taken.
                                    if (!chequeoDePilotaje(Jugador, mod, fila, columna))
                                    {
                                        vectorEstados[Jugador].caidaTurno = true;
                                        continuar = false;
                                    }
                                }
                            }

                            if (continuar)
                            {
                                // The label is built before the position moves to hex2, so the
                                // bogging and extinguishing messages for this step name the hex
                                // being left.
                                string hex = "";
                                if (vectorEstados[Jugador].columnaMapa < 9) hex += "0";
                                hex += Convert.ToString(vectorEstados[Jugador].columnaMapa + 1);
                                if (vectorEstados[Jugador].filaMapa < 9) hex += "0";
                                hex += Convert.ToString(vectorEstados[Jugador].filaMapa + 1);

                                // Each applied step clears the fall flag, so caidaTurno stays true
                                // only when the last applied step fell, collapsed a building, or
                                // failed its check.
                                vectorEstados[Jugador].caidaTurno = false;
                                vectorEstados[Jugador].filaMapa = hex2.fila;
                                vectorEstados[Jugador].columnaMapa = hex2.columna;
                                vectorEstados[Jugador].ladoHex = hex2.lado;
                                vectorEstados[Jugador].ladoTorso = hex2.lado;

                                if (hex2.accion == "Levantarse")
                                {
                                    // Standing up adds 1 heat to calorMovimiento on top of the
                                    // heat for the movement type.
                                    vectorEstados[Jugador].enSuelo = false;
                                    vectorEstados[Jugador].calorMovimiento += 1;
                                }

                                else if (hex2.accion == "Cuerpo a Tierra") vectorEstados[Jugador].enSuelo = true;

                                bool Edificio = false;
                                if (!destino.edificioDerrumbado)
                                    if (destino.Objeto == tipoObjeto.EdificioLigero || destino.Objeto == tipoObjeto.EdificioMedio ||
                                        destino.Objeto == tipoObjeto.EdificioPesado || destino.Objeto == tipoObjeto.EdificioReforzado ||
                                        destino.Objeto == tipoObjeto.Bunker) Edificio = true;
                                // After a collapse, the mech stays in the collapsed hex as fallen
                                // and no later steps are applied.
                                if (Edificio && configJuego.DerrumbarEdificios && destino.FCEdificio < vectorEstados[Jugador].mech.Tons)
                                {
                                    vectorEstados[Jugador].caidaTurno = true;
                                    derrumbarEdificio(hex2.fila, hex2.columna);
                                    continuar = false;
                                }
                                // Each step into swamp makes a 2d6 roll, each Next(1, 7) giving 1
                                // to 6, and the mech is stuck when the roll is below piloting
                                // skill plus the general modifier. With skill 5 and modifier 1, a
                                // roll of 5 gets stuck and a roll of 6 does not. This roll is made
                                // even when piloting checks are turned off.
                                if (!Edificio && !destino.ConCarretera && !vectorEstados[Jugador].enSuelo && destino.TerrenoFinal == tipoTerreno.Pantano &&
                                    hex2.accion != "Levantarse" && hex2.accion != "Cuerpo a Tierra")
                                {
                                    int habilidadPilotaje = vectorEstados[Jugador].mechWarrior.habilidadPilotaje;
                                    habilidadPilotaje += vectorEstados[Jugador].modChequeosGeneral;
                                    int resultado = generador.Next(1, 7) + generador.Next(1, 7);
                                    if (resultado < habilidadPilotaje)
                                    {
                                        vectorEstados[Jugador].atascado = true;
                                        continuar = false;
                                        EventoTextoLog("\t\t  El mech se ha atascado en el hexágono " + hex + "." + Environment.NewLine);
                                    }
                                }

                                // Uses the same extinguishing depths as a jump. The fire entry
                                // uses the position already moved to hex2.
                                if (vectorEstados[Jugador].mechArdiendo && !destino.ConCarretera)
                                    if ((vectorEstados[Jugador].enSuelo && ((destino.TerrenoFinal == tipoTerreno.Agua &&
                                    destino.Nivel <= -1) || (destino.Nivel >= 0 && destino.ConRio))) || (!vectorEstados[Jugador].enSuelo &&
                                    ((destino.TerrenoFinal == tipoTerreno.Agua && destino.Nivel <= -2) || (destino.Nivel == -1 && destino.ConRio))))
                                    {
                                        vectorEstados[Jugador].mechArdiendo = false;
                                        EventoTextoLog("\t\t  El mech ha dejado de arder al sumergirse en la casilla " + hex + "." + Environment.NewLine);

                                        if (configJuego.Incendios)
                                        {
                                            listaFuego.Add(new DatosFuego(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, Turno, "Incendiario"));
                                            EventoHexagonoModificado(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                                            EventoPintarHexagono(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                                            EventoTextoLog("\t\t  Hexágono " + hex + ": incendiado." + Environment.NewLine);
                                        }
                                    }
                            }

                            // Leaving a burning hex adds 2 heat, but only when the mech actually
                            // changed hex on this step. A failed step, a turn in place, standing
                            // up and going prone all leave the position equal to hex1.
                            if (vectorEstados[Jugador].filaMapa != hex1.fila || vectorEstados[Jugador].columnaMapa != hex1.columna) if (mapaJuego.MapaHex[hex1.fila, hex1.columna].ConFuego)
                                        vectorEstados[Jugador].calorMovimiento += 2;

                            hex1 = hex2;
                        }
                        cont++;
                    }
                }
                else
                {
                    // After a failed MASC roll, this turn's distance and consumed points are
                    // cleared, along with all remaining walk, run and jump allowances.
                    vectorEstados[Jugador].caidaTurno = false;
                    vectorEstados[Jugador].distanciaRecorrida = 0;
                    vectorEstados[Jugador].MovimientoTurno.puntosConsumidos = 0;
                    vectorEstados[Jugador].andarActual = 0;
                    vectorEstados[Jugador].correrActual = 0;
                    vectorEstados[Jugador].saltarActual = 0;
                }
            }

            // Control is removed before the bookkeeping below. The fall branch then gives movement
            // control back to the same player.
            EventoQuitarControl();

            // Remaining allowance after the move. For example, andarActual 5 with 3 points used on
            // a walk leaves 2, and the other two allowances are zeroed. A jump zeroes all three,
            // and standing still has no case, so nothing changes.
            switch (vectorEstados[Jugador].MovimientoTurno.tipoMovimiento)
            {
                case tipoMov.Andar:
                    {
                        vectorEstados[Jugador].andarActual -= vectorEstados[Jugador].MovimientoTurno.puntosConsumidos;
                        vectorEstados[Jugador].correrActual = 0;
                        vectorEstados[Jugador].saltarActual = 0;
                        break;
                    }
                case tipoMov.Correr:
                    {
                        vectorEstados[Jugador].andarActual = 0;
                        vectorEstados[Jugador].correrActual -= vectorEstados[Jugador].MovimientoTurno.puntosConsumidos;
                        vectorEstados[Jugador].saltarActual = 0;
                        break;
                    }
                case tipoMov.Saltar:
                    {
                        vectorEstados[Jugador].andarActual = 0;
                        vectorEstados[Jugador].correrActual = 0;
                        vectorEstados[Jugador].saltarActual = 0;
                        break;
                    }
            }

            // Both events are skipped while ultimoTurno is still -1; it is set to Turno when the
            // player enters the weapon attack phase.
            if (vectorEstados[Jugador].caidaTurno)
                if (vectorEstados[Jugador].ultimoTurno != -1) EventoVidaMechModificada(Jugador, ref vectorEstados[Jugador]);

            // After a fall that was not a jump, with walk or run points left, control returns to
            // the same player for another try and the method returns early. No end-of-move heat,
            // summary log or next-player step happens until a later acceptance call. This test
            // reads tipoMovimiento from the state, not from MovimientoTurno.
            if (vectorEstados[Jugador].caidaTurno && vectorEstados[Jugador].tipoMovimiento != tipoMov.Saltar)
                if (vectorEstados[Jugador].andarActual > 0 || vectorEstados[Jugador].correrActual > 0)
                {
                    if (vectorEstados[Jugador].ultimoTurno != -1) EventoEstadoMechModificado(Jugador, ref vectorEstados[Jugador]);
                    pintarMechsMapa();
                    EventoActualizarFormulario(Jugador, ref vectorEstados[Jugador]);
                    EventoMensaje(Jugador,
                        "Se ha producido una caida y quedan puntos de movimiento disponibles." + Environment.NewLine +
                        "Puede intentar moverse de nuevo.");
                    EventoPonerControlMovimiento(Jugador, ref vectorEstados[Jugador]);
                    return;
                }

            // Ending the move in a burning hex adds 5 heat, on top of the 2 charged for each
            // burning hex left along the way.
            if (mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].ConFuego) vectorEstados[Jugador].calorMovimiento += 5;

            // Walking adds 1 heat and running adds 2. Jumping adds 3 or the distance, whichever is
            // greater: a 2-hex jump gives 3 and a 5-hex jump gives 5.
            switch (vectorEstados[Jugador].tipoMovimiento)
            {
                case tipoMov.Andar:
                    vectorEstados[Jugador].calorMovimiento += 1;
                    break;
                case tipoMov.Correr:
                    vectorEstados[Jugador].calorMovimiento += 2;
                    break;
                case tipoMov.Saltar:
                    if (vectorEstados[Jugador].distanciaRecorrida <= 3) vectorEstados[Jugador].calorMovimiento += 3;
                    else vectorEstados[Jugador].calorMovimiento += vectorEstados[Jugador].distanciaRecorrida;
                    break;
            }

            string hexFinal = "";
            if (vectorEstados[Jugador].columnaMapa < 9) hexFinal += "0";
            hexFinal += Convert.ToString(vectorEstados[Jugador].columnaMapa + 1);
            if (vectorEstados[Jugador].filaMapa < 9) hexFinal += "0";
            hexFinal += Convert.ToString(vectorEstados[Jugador].filaMapa + 1);

            // These are turn totals. Walking and running add to them on every accepted call, while
            // a jump adds to the distance and overwrites the points.
            int puntosMov = vectorEstados[Jugador].puntosMovConsumidos;
            int distanciaRec = vectorEstados[Jugador].distanciaRecorrida;

            // The facing is logged 1-based, from 1 to 6.
            EventoTextoLog("\t\t  " + vectorEstados[Jugador].tipoMovimiento.ToString() + " hasta: Hexágono " + hexFinal + ", Lado " +
                (vectorEstados[Jugador].ladoHex + 1) + "." + Environment.NewLine);
            EventoTextoLog("\t\t  Puntos de movimiento consumidos: " + puntosMov + ", Distancia recorrida: " + distanciaRec + " hexágonos." + Environment.NewLine);
            EventoTextoLog("\t\t  ## Calor generado por el movimiento: " + vectorEstados[Jugador].calorMovimiento + "." + Environment.NewLine);

            if (vectorEstados[Jugador].ultimoTurno != -1) EventoEstadoMechModificado(Jugador, ref vectorEstados[Jugador]);
            pintarMechsMapa();
            EventoActualizarFormulario(Jugador, ref vectorEstados[Jugador]);

            // Movement goes forward through vectorNumerosJugador. After the last player, the game
            // ends if at most one player is operational; otherwise reaction starts from the last
            // index and runs backwards.
            if (indiceJugador < numJugadores - 1)
            {
                indiceJugador++;
                faseMovimientoJugador();
            }
            else if (jugadoresOperativos <= 1) terminarJuego();
            else
            {
                indiceJugador = numJugadores - 1;
                faseReaccionJugador();
            }
        }

        /// <summary>
        /// The whole state array is passed by reference, so the map is drawn from every player's
        /// current mech state.
        /// </summary>
        private void pintarMechsMapa() { EventoPintarMechsMapa(ref vectorEstados); }

        /// <summary>
        /// Runs one reaction step for indiceJugador, counting down. The header is logged only when
        /// starting at the last index, so it appears once per turn. A mech that is not operational,
        /// or whose pilot is unconscious or which is disconnected, is skipped by recursing to the
        /// next lower index. After index 0, weapon attacks start at index 0.
        /// </summary>
        public void faseReaccionJugador()
        {
            faseActual = faseJuego.Reaccion;

            if (indiceJugador == numJugadores - 1) EventoTextoLog("Fase Reacción Turno " + Turno + ":" + Environment.NewLine);

            Jugador = vectorNumerosJugador[indiceJugador];

            if (vectorEstados[Jugador].mechOperativo)
            {
                // An operational mech logs its player line even when it is skipped afterwards.
                EventoTextoLog("\t- Jugador " + Jugador + ":" + Environment.NewLine);

                if (vectorEstados[Jugador].mechWarrior.consciente && !vectorEstados[Jugador].mechDesconectado)
                    EventoPonerControlReaccion(Jugador, ref vectorEstados[Jugador]);
                else
                {
                    if (indiceJugador > 0)
                    {
                        indiceJugador--;
                        faseReaccionJugador();
                    }
                    else
                    {
                        indiceJugador = 0;
                        faseAtaqueArmasJugador();
                    }
                }
            }
            else
            {
                if (indiceJugador > 0)
                {
                    indiceJugador--;
                    faseReaccionJugador();
                }
                else
                {
                    indiceJugador = 0;
                    faseAtaqueArmasJugador();
                }
            }
        }

        /// <summary>
        /// Accepts every reaction and clears msgFallo.
        /// </summary>
        public bool comprobarReaccionJugador(ref string msgFallo)
        {
            msgFallo = "";
            return true;
        }

        public void aceptarReaccionJugador()
        {
            // cambioEncaramiento 1 lines the torso up with the legs, 0 turns it one side lower
            // (wrapping 0 to 5), and 2 turns it one side higher (wrapping 5 to 0). For example,
            // ladoHex 0 with value 0 gives ladoTorso 5. Any other value leaves ladoTorso as it
            // was.
            if (datosAccionReac.cambioEncaramiento == 1) vectorEstados[Jugador].ladoTorso = vectorEstados[Jugador].ladoHex;
            else if (datosAccionReac.cambioEncaramiento == 0) vectorEstados[Jugador].ladoTorso =
                     vectorEstados[Jugador].ladoHex > 0 ? vectorEstados[Jugador].ladoHex - 1 : 5;
            else if (datosAccionReac.cambioEncaramiento == 2) vectorEstados[Jugador].ladoTorso = (vectorEstados[Jugador].ladoHex + 1) % 6;

            // The state event and map redraw happen for every value except 1.
            if (datosAccionReac.cambioEncaramiento != 1)
            {
                if (vectorEstados[Jugador].ultimoTurno != -1) EventoEstadoMechModificado(Jugador, ref vectorEstados[Jugador]);
                pintarMechsMapa();
            }

            // The torso side is logged 1-based, like the leg facing in the movement log.
            EventoTextoLog("\t\t  Torso Lado: " + (vectorEstados[Jugador].ladoTorso + 1) + Environment.NewLine);
            EventoQuitarControl();

            // Reaction continues downward. At index 0, the game ends if at most one player is
            // operational; otherwise weapon attacks start from index 0.
            if (indiceJugador > 0)
            {
                indiceJugador--;
                faseReaccionJugador();
            }
            else if (jugadoresOperativos <= 1) terminarJuego();
            else
            {
                indiceJugador = 0;
                faseAtaqueArmasJugador();
            }
        }

        /// <summary>
        /// Runs one weapon attack step for indiceJugador, counting up, and logs the phase header
        /// only at index 0. After the last index, resolverAtaqueArmasJugador runs with
        /// indiceJugador reset to 0.
        /// </summary>
        public void faseAtaqueArmasJugador()
        {
            faseActual = faseJuego.AtaqueArmas;

            if (indiceJugador == 0) EventoTextoLog("Fase Ataque con Armas Turno " + Turno + ":" + Environment.NewLine);

            Jugador = vectorNumerosJugador[indiceJugador];

            if (vectorEstados[Jugador].mechOperativo)
            {
                // Records the turn and phase and resets this turn's weapon heat, check count and
                // fired-location flags before the attack controls are shown.
                vectorEstados[Jugador].ultimoTurno = Turno;
                vectorEstados[Jugador].ultimaFase = faseActual;
                vectorEstados[Jugador].calorArmas = 0;
                vectorEstados[Jugador].numChequeosAtaqueArmas = 0;

                for (int i = 0; i < vectorEstados[Jugador].vectorLocDisparadasTurno.Length; i++)
                    vectorEstados[Jugador].vectorLocDisparadasTurno[i] = false;

                // Counts usable weapons: class ARMA, marked Operativo, mounted in an operational
                // location, and not special "AMS". At least one is needed, together with a
                // conscious pilot, a connected mech and puedeAtacarArmas.
                int puedeDisparar = 0;
                for (int i = 0; i < vectorEstados[Jugador].mech.NumEquipo; i++)
                    if (vectorEstados[Jugador].mech.Equipo[i].Clase == claseSlot.ARMA && vectorEstados[Jugador].mech.Equipo[i].Operativo
                        && vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[i].Loc]
                        && vectorEstados[Jugador].mech.Equipo[i].Especial != "AMS") puedeDisparar += 1;

                if (puedeDisparar > 0 && vectorEstados[Jugador].mechWarrior.consciente && !vectorEstados[Jugador].mechDesconectado && vectorEstados[Jugador].puedeAtacarArmas)
                {
                    // Builds the per-target data indexed by player number j, from 0 to
                    // numJugadores - 1. The attacker itself and non-operational mechs get an empty
                    // hex list, no line of sight, no cover, and Error for both firing angles.
                    for (int j = 0; j < numJugadores; j++)
                    {
                        if (j == Jugador || !vectorEstados[j].mechOperativo)
                        {
                            vectorEstados[Jugador].vectorListasHexLDV[j] = new ArrayList();
                            vectorEstados[Jugador].vectorLdVs[j] = false;
                            vectorEstados[Jugador].vectorCoberturas[j] = false;
                            vectorEstados[Jugador].vectorAngulosTorso[j] = anguloDisparo.Error;
                            vectorEstados[Jugador].vectorAngulosPiernas[j] = anguloDisparo.Error;
                        }
                        else
                        {
                            // EstadoMech is read here only for its coordinates, facings and prone
                            // flag.
                            EstadoMech meAtaco = vectorEstados[Jugador], meAtacan = vectorEstados[j];

                            // Each firing height is the hex Nivel plus 1, minus 1 in a river hex
                            // without a road, and minus 1 more when prone. For example, a standing
                            // mech on a level-2 hex has height 3, and a prone mech in a level-0
                            // river hex has height 0.
                            int NivelHexOrigen = mapaJuego.MapaHex[meAtaco.filaMapa, meAtaco.columnaMapa].Nivel + 1;
                            int NivelHexDestino = mapaJuego.MapaHex[meAtacan.filaMapa, meAtacan.columnaMapa].Nivel + 1;
                            if (!mapaJuego.MapaHex[meAtaco.filaMapa, meAtaco.columnaMapa].ConCarretera)
                                if (mapaJuego.MapaHex[meAtaco.filaMapa, meAtaco.columnaMapa].ConRio) NivelHexOrigen -= 1;
                            if (!mapaJuego.MapaHex[meAtacan.filaMapa, meAtacan.columnaMapa].ConCarretera)
                                if (mapaJuego.MapaHex[meAtacan.filaMapa, meAtacan.columnaMapa].ConRio) NivelHexDestino -= 1;

                            if (meAtaco.enSuelo) NivelHexOrigen -= 1;
                            if (meAtacan.enSuelo) NivelHexDestino -= 1;
                            // Element 0 of the result is read as line of sight and element 1 as
                            // cover.
                            bool[] vector = mapaJuego.LdVyCobertura(meAtaco.filaMapa, meAtaco.columnaMapa, NivelHexOrigen, meAtacan.filaMapa,
                                meAtacan.columnaMapa, NivelHexDestino);

                            vectorEstados[Jugador].vectorListasHexLDV[j] = mapaJuego.HexagonosLdV(meAtaco.filaMapa, meAtaco.columnaMapa, NivelHexOrigen,
                                meAtacan.filaMapa, meAtacan.columnaMapa, NivelHexDestino);
                            vectorEstados[Jugador].vectorLdVs[j] = vector[0];
                            vectorEstados[Jugador].vectorCoberturas[j] = vector[1];
                            // The torso angle uses ladoTorso and the leg angle uses ladoHex, so a
                            // torso twisted in the reaction phase gives a different arc for torso
                            // weapons than for leg weapons.
                            vectorEstados[Jugador].vectorAngulosTorso[j] = mapaJuego.anguloDeDisparo(meAtaco.filaMapa, meAtaco.columnaMapa, meAtaco.ladoTorso,
                                meAtacan.filaMapa, meAtacan.columnaMapa);
                            vectorEstados[Jugador].vectorAngulosPiernas[j] = mapaJuego.anguloDeDisparo(meAtaco.filaMapa, meAtaco.columnaMapa, meAtaco.ladoHex,
                                meAtacan.filaMapa, meAtacan.columnaMapa);
                        }
                    }

                    // The attacker gets control with references to every state and to the map, and
                    // this method returns without advancing indiceJugador.
                    EventoPonerControlAtaqueArmas(Jugador, numJugadores, ref vectorEstados, ref mapaJuego);
                }

                else
                {
                    if (vectorEstados[Jugador].mechOperativo)
                    {
                        EventoTextoLog("\t- Jugador " + Jugador + ":" + Environment.NewLine);
                        EventoTextoLog("\t\t  ## Calor generado por el ataque con armas: 0." + Environment.NewLine);
                    }

                    // A null AtaqueArmasTurno marks that this player makes no weapon attack this
                    // turn, and the phase moves straight on to the next index, or to resolution
                    // after the last one.
                    vectorEstados[Jugador].AtaqueArmasTurno = null;

                    if (indiceJugador < numJugadores - 1)
                    {
                        indiceJugador++;
                        faseAtaqueArmasJugador();
                    }
                    else
                    {
                        indiceJugador = 0;
                        resolverAtaqueArmasJugador();
                    }
                }
            }

            else
            {
                // A non-operational mech gets the same null attack and advance, but without any
                // log lines.
                vectorEstados[Jugador].AtaqueArmasTurno = null;

                if (indiceJugador < numJugadores - 1)
                {
                    indiceJugador++;
                    faseAtaqueArmasJugador();
                }
                else
                {
                    indiceJugador = 0;
                    resolverAtaqueArmasJugador();
                }
            }
        }
    }
}
