/*
 * Validates a player's declared weapon attack and provides the helpers used to resolve weapon fire
 * and limb loss, all inside the partial Juego class. comprobarAtaqueArmasJugador turns
 * datosAccionAtaArmas into a DatosAtaqueArmas stored on the current player's entry in
 * vectorEstados. It then runs club, ammunition, range, line-of-sight, arc, prone-posture and
 * shared-ammo checks, and stops at the first failure with a message so the player can correct the
 * orders and retry. amputarMiembro writes limb loss into the mech, its state flags and the map
 * hex, and may call caidaMech. The other helpers only read vectorEstados and mapaJuego to compute
 * to-hit numbers, terrain modifiers, hit locations and the side of a target being struck.
 */
using System;
using System.Collections.Generic;

namespace BattleTech
{
    public partial class Juego
    {
        #region métodos de clase

        #region métodos públicos

        /// <summary>
        /// Lee los datos del ataque arma y comprueba que sean correctos dada la situacion actual de ambos mechs.
        /// Guarda estos datos en los campos adecuados.
        /// Devuelve mensaje de fallo de forma que se puede volver a repetir si sale false.
        /// </summary>
        /// <param name="msgFallo">mensajeFallo</param>
        /// <returns>true si OK, false si no</returns>
        public bool comprobarAtaqueArmasJugador(ref string msgFallo)
        {
            // Clearing the message first means a true return always comes back with an empty
            // string, whatever text the caller passed in.
            msgFallo = "";

            // The per-location fired flags are cleared before any other check. They are refilled
            // from this call's weapons and then read by the prone checks, so leftover flags from
            // an earlier call would reject valid orders. On the club path they stay all false.
            for (int i = 0; i < vectorEstados[Jugador].vectorLocDisparadasTurno.Length; i++) vectorEstados[Jugador].vectorLocDisparadasTurno[i] = false;

            // Picking up a club replaces weapon fire for the turn. On this path none of the weapon
            // checks run, and the method returns as soon as the club checks finish.
            if (datosAccionAtaArmas.cogerGarrote)
            {
                // Row and column of the acting mech; the club can only come from the hex it stands
                // in.
                int i = vectorEstados[Jugador].filaMapa;
                int j = vectorEstados[Jugador].columnaMapa;

                // A club is refused if the mech already carries one. Otherwise the hex needs at
                // least one club lying in it (NumGarrotes > 0), light or dense forest, or a
                // collapsed building. Any one of these is enough.
                if (vectorEstados[Jugador].conGarrote) msgFallo = "No se puede coger un garrote porque el mech ya tiene uno." + System.Environment.NewLine + "Deshabilite la opción de coger garrote.";
                else if (mapaJuego.MapaHex[i, j].NumGarrotes <= 0 &&
                    mapaJuego.MapaHex[i, j].Objeto != tipoObjeto.BosqueDenso &&
                    mapaJuego.MapaHex[i, j].Objeto != tipoObjeto.BosqueLigero &&
                    !mapaJuego.MapaHex[i, j].edificioDerrumbado)
                    msgFallo = "No se puede coger (o intentar coger) un garrote del hexágono en el que está el mech." + System.Environment.NewLine + "Deshabilite la opción de coger garrote.";
                else
                {
                    // On a valid club pickup the declared action is stored as the turn's attack
                    // data without inspecting any weapon entries.
                    vectorEstados[Jugador].AtaqueArmasTurno = new DatosAtaqueArmas(datosAccionAtaArmas, vectorEstados[Jugador].mech);

                    return true;
                }

                // Reached only when one of the two club messages above has been set.
                return false;
            }

            // The attack data is stored before any weapon check, so a false return still leaves
            // this attempt in AtaqueArmasTurno until the next call. Its arrays (armas, disparadas,
            // municion, dobleCadencia, tipoObjetivos, objetivos) are read in parallel by the same
            // weapon index.
            vectorEstados[Jugador].AtaqueArmasTurno = new DatosAtaqueArmas(datosAccionAtaArmas, vectorEstados[Jugador].mech);

            //comprueba las armas disparadas y que tengan objetivo y munición
            int indiceArma;
            // Marks each body location holding at least one fired weapon. Several weapons in one
            // location simply set the same flag again.
            for (indiceArma = 0; indiceArma < vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas.Length; indiceArma++)
                if (vectorEstados[Jugador].AtaqueArmasTurno.vectorDisparadas[indiceArma]) vectorEstados[Jugador].vectorLocDisparadasTurno[vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas[indiceArma].Loc] = true;

            // Each fired weapon is checked in a fixed order: ammunition, range, line of sight,
            // firing arc, then leg cover. Weapons that are not fired are skipped entirely here.
            for (int j = 0; j < vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas.Length; j++)
            {
                if (vectorEstados[Jugador].AtaqueArmasTurno.vectorDisparadas[j])
                {
                    InfoEquipo arma = vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas[j];
                    InfoEquipo ie = vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion[j];
                    // A missing ammo bin is accepted only when TipoArma is exactly "Energía".
                    // Every other type must have a bin selected.
                    if (ie == null)
                    {
                        if (arma.TipoArma != "Energía")
                        {
                            msgFallo = "Hay armas que necesitan munición" + System.Environment.NewLine +
                                "y no tienen seleccionada ninguna." + System.Environment.NewLine +
                                "Desabilite el arma o elija una municion.";
                            return false;
                        }
                    }
                    else
                    {
                        // A bin with zero or negative Cantidad counts as exhausted.
                        if (ie.Cantidad <= 0)
                        {
                            msgFallo = "Hay armas que necesitan munición" + System.Environment.NewLine +
                                "y tienen seleccionada una munición agotada." + System.Environment.NewLine +
                                "Desabilite el arma o elija una municion no agotada.";
                            return false;
                        }
                        // An Ultra weapon at double rate spends two shots. A bin with Cantidad 1
                        // fails here, and Cantidad 2 passes this per-weapon test but is checked
                        // again in the shared-ammo pass below.
                        if (ie.Cantidad == 1 && arma.Especial == "Ultra" && vectorEstados[Jugador].AtaqueArmasTurno.vectorDobleCadencia[j])
                        {
                            msgFallo = "Hay un CA Ultra que se va a disparar a doble cadencia" + System.Environment.NewLine +
                                "y tienen seleccionada una munición a la que queda un solo disparo." + System.Environment.NewLine +
                                "Desabilite el arma o elija una municion con al menos dos disparos.";
                            return false;
                        }


                        // Linear search of the bins queued for ejection, compared by reference.
                        // The loop stops at the first match.
                        bool paraExpulsar = false;
                        System.Collections.IEnumerator enumerador = vectorEstados[Jugador].listaMunicionExpulsar.GetEnumerator();
                        while (enumerador.MoveNext() && !paraExpulsar)
                        {
                            InfoEquipo municionExpulsar = (InfoEquipo)enumerador.Current;
                            if (municionExpulsar == ie) paraExpulsar = true;
                        }

                        if (paraExpulsar)
                        {
                            msgFallo = "La munición seleccionada ha sido preparada para expulsar." + System.Environment.NewLine +
                                "Desabilite el arma o elija otra munición.";
                            return false;
                        }
                    }

                    // A fired weapon with no target has already passed the ammo checks. It skips
                    // all geometry, but its shots still count in the shared-ammo pass.
                    if (vectorEstados[Jugador].AtaqueArmasTurno.vectorTipoObjetivos[j] == tipoObjetivo.Nada)
                    {
                        continue;
                    }

                    // The target point carries the row in X and the column in Y, the same order as
                    // filaMapa/columnaMapa.
                    int fila = vectorEstados[Jugador].AtaqueArmasTurno.vectorObjetivos[j].X;
                    int columna = vectorEstados[Jugador].AtaqueArmasTurno.vectorObjetivos[j].Y;

                    // Range is compared against the weapon's long range, Largo. For example, with
                    // Largo 9 a target at distance 9 passes and one at 10 fails.
                    int distanciaH = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, fila, columna);
                    if (distanciaH > arma.Largo)
                    {
                        msgFallo = "El objetivo del arma " + arma.ToString() + " está demasiado alejado." + System.Environment.NewLine +
                            "Desabilite el arma o elija otro objetivo.";
                        return false;
                    }

                    //comprobrar LdVs, angulo de disparo, etc. para cada casilla/mech...
                    if (vectorEstados[Jugador].AtaqueArmasTurno.vectorTipoObjetivos[j] == tipoObjetivo.Hexagono)
                    {
                        // For a hex target the line of sight is computed now. The shooter sits one
                        // level above its hex floor and the target at its hex floor level. Element
                        // 0 is read as line of sight and element 1 as partial cover.
                        bool[] hayLdV_cobertura = mapaJuego.LdVyCobertura(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa,
                            mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].Nivel + 1,
                            fila, columna,
                            mapaJuego.MapaHex[fila, columna].Nivel);

                        if (!hayLdV_cobertura[0])
                        {
                            msgFallo = "No tiene LdV con la casilla objetivo del arma " + arma.ToString() + "." + System.Environment.NewLine +
                            "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }

                        // Leg weapons use the leg facing ladoHex; every other location uses the
                        // torso facing ladoTorso, so a torso twist changes the arc of arm and
                        // torso weapons only.
                        int indice = arma.Loc == (int)partesMech.PD || arma.Loc == (int)partesMech.PI ? vectorEstados[Jugador].ladoHex : vectorEstados[Jugador].ladoTorso;
                        anguloDisparo angulo = mapaJuego.anguloDeDisparo(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, indice, fila, columna);

                        // The shot is valid only in one of four cases: a front-mounted weapon with
                        // a Frontal angle, a rear-mounted weapon with Posterior, a right-arm
                        // weapon with Derecho, or a left-arm weapon with Izquierdo. For example, a
                        // rear-mounted torso weapon facing a Frontal target fails every case and
                        // is rejected.
                        if ((arma.MontajeTrasero || angulo != anguloDisparo.Frontal) && (!arma.MontajeTrasero || angulo != anguloDisparo.Posterior) &&
                            (arma.Loc != (int)partesMech.BD || angulo != anguloDisparo.Derecho) && (arma.Loc != (int)partesMech.BI || angulo != anguloDisparo.Izquierdo))
                        {
                            msgFallo = "El hexagono objetivo no está en el ángulo" + System.Environment.NewLine +
                                "de disparo adecuado con respecto al arma " + arma.ToString() + "." + System.Environment.NewLine +
                                "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }

                        // Weapons in either leg cannot fire at a hex reported with partial cover;
                        // other locations ignore cover here.
                        if (arma.Loc == (int)partesMech.PD || arma.Loc == (int)partesMech.PI) if (hayLdV_cobertura[1])
                            {
                                msgFallo = "El hexagono objetivo del arma " + arma.ToString() + System.Environment.NewLine +
                                    "no se puede alcanzar (arma en pierna y hay cobertura parcial)." + System.Environment.NewLine +
                                    "Desabilite el arma o elija otro objetivo.";
                                return false;
                            }
                    }
                    else
                    {
                        //mech en casilla objetivo
                        int j2 = -1;
                        // Finds the first operative mech standing on the target hex. Its index
                        // then selects the precomputed line of sight, angle and cover entries for
                        // that mech.
                        for (int i = 0; i < vectorEstados.Length && j2 == -1; i++) if (vectorEstados[i].mechOperativo && vectorEstados[i].filaMapa == fila && vectorEstados[i].columnaMapa == columna) j2 = i;


                        // Unlike hex targets, mech targets use the line of sight already stored in
                        // vectorLdVs rather than computing it again.
                        if (!vectorEstados[Jugador].vectorLdVs[j2])
                        {
                            msgFallo = "No tiene LdV con el mech objetivo del arma " + vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas[j].ToString() + "." + System.Environment.NewLine +
                            "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }

                        // The angle comes from the leg or torso table, the same leg/torso split
                        // used for the facing of hex targets.
                        anguloDisparo angulo = arma.Loc == (int)partesMech.PD || arma.Loc == (int)partesMech.PI ? vectorEstados[Jugador].vectorAngulosPiernas[j2] : vectorEstados[Jugador].vectorAngulosTorso[j2];

                        // Same four-case arc rule as for hex targets, applied to the stored angle.
                        if ((arma.MontajeTrasero || angulo != anguloDisparo.Frontal) && (!arma.MontajeTrasero || angulo != anguloDisparo.Posterior) &&
                            (arma.Loc != (int)partesMech.BD || angulo != anguloDisparo.Derecho) && (arma.Loc != (int)partesMech.BI || angulo != anguloDisparo.Izquierdo))
                        {
                            msgFallo = "La casilla objetivo no está en el ángulo" + System.Environment.NewLine +
                                "de disparo adecuado con respecto al arma " + vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas[j].ToString() + "." + System.Environment.NewLine +
                                "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }

                        // Leg weapons are refused when the stored cover flag for the target mech
                        // is set.
                        if (arma.Loc == (int)partesMech.PD || arma.Loc == (int)partesMech.PI) if (vectorEstados[Jugador].vectorCoberturas[j2])
                            {
                                msgFallo = "El jugador objetivo del arma " + arma.ToString() + System.Environment.NewLine +
                                    "no se puede alcanzar (arma en pierna y hay cobertura parcial)." + System.Environment.NewLine +
                                    "Desabilite el arma o elija otro objetivo.";
                                return false;
                            }
                    }
                }
            }

            //comprobar si el mech está en el suelo y que puede disparar las armas señaladas
            if (vectorEstados[Jugador].enSuelo)
            {
                // A prone mech needs at least one working arm to prop itself on before it can fire
                // anything.
                if (!vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] && !vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI])
                {
                    msgFallo = "El mech no puede disparar ningún arma porque" + System.Environment.NewLine +
                       "está en el suelo y tiene los dos brazos amputados." + System.Environment.NewLine +
                       "Desabilite todas las armas.";
                    return false;
                }

                // While prone, any fired weapon in either leg rejects the whole attack.
                if (vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PD] || vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PI])
                {
                    msgFallo = "El mech está en el suelo por lo que no puede disparar armas localizadas en las piernas." + System.Environment.NewLine +
                       "Desabilite todas las armas localizadas en las piernas.";
                    return false;
                }

                // The remaining arm is the one the mech leans on, so it cannot fire. With only the
                // left arm working, left-arm fire is refused; with only the right, right-arm fire
                // is refused. With both arms working, firing from both at once is refused, because
                // one must stay as the support.
                if (!vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD])
                {
                    if (vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BI])
                    {
                        msgFallo = "El mech está en el suelo por lo que para poder disparar armas" + System.Environment.NewLine +
                        "debe apoyarse en el BI ya que el BD ha sido amputado." + System.Environment.NewLine +
                        "Desabilite todas las armas del BI.";
                        return false;
                    }
                }
                else if (!vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI])
                {
                    if (vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BD])
                    {
                        msgFallo = "El mech está en el suelo por lo que para poder disparar armas" + System.Environment.NewLine +
                        "debe apoyarse en el BD ya que el BI ha sido amputado." + System.Environment.NewLine +
                        "Desabilite todas las armas del BD.";
                        return false;
                    }
                }
                else if (vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BD] && vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BI])
                {
                    msgFallo = "El mech está en el suelo por lo que para poder disparar armas" + System.Environment.NewLine +
                        "debe apoyarse en un brazo." + System.Environment.NewLine +
                        "Desabilite todas las armas del uno de los brazos.";
                    return false;
                }
            }

            //comprobar munición no compartida indebidamente
            for (int i = 0; i < vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion.Length - 1; i++)
                if (vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion[i] != null)
                {
                    // Counts the shots drawn from bin i by fired weapons at index i and later: 2
                    // for an Ultra at double rate, 1 otherwise. For example, a bin with Cantidad 3
                    // feeding a single-rate weapon and a doubled Ultra needs 3 and passes, while
                    // two doubled Ultras need 4 and fail. The outer loop stops one short of the
                    // end, but the last weapon is still counted by every earlier scan that shares
                    // its bin.
                    int acum = 0;
                    for (int j = i; j < vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion.Length; j++)
                        if (vectorEstados[Jugador].AtaqueArmasTurno.vectorDisparadas[j] && vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion[i] == vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion[j])
                            if (vectorEstados[Jugador].AtaqueArmasTurno.vectorArmas[j].Especial == "Ultra" && vectorEstados[Jugador].AtaqueArmasTurno.vectorDobleCadencia[j]) acum += 2;
                            else acum++;
                    if (acum > vectorEstados[Jugador].AtaqueArmasTurno.vectorMunicion[i].Cantidad)
                    {
                        msgFallo = "Hay armas que comparten munición" + System.Environment.NewLine +
                                "y no hay suficiente munición para todas." + System.Environment.NewLine +
                                "Desabilite algún arma o elija una municion distinta.";
                        return false;
                    }
                }

            // Every check passed; the attack data stored earlier is kept as the turn's attack.
            return true;
        }

        #endregion

        #region métodos privados

        /// <summary>
        /// Applies the loss of a leg or arm; any other part falls through the switch unchanged. The
        /// part is marked non-operative with zero armor and internal structure, and its hex gains
        /// one club. Leg loss then adjusts pilot-check modifiers, equipment, movement and kicks,
        /// and knocks a standing mech down. Arm loss adjusts the stand-up modifier and that side's
        /// physical attacks.
        /// </summary>
        private void amputarMiembro(int jugadorObjetivo, partesMech pm)
        {
            switch (pm)
            {
                case partesMech.PD:
                case partesMech.PI:
                case partesMech.BD:
                case partesMech.BI:

                    int parteAux = (int)pm;
                    // The event is raised before any state changes, so handlers still see the part
                    // as operative with its old armor values.
                    EventoAmputarMiembro(jugadorObjetivo, parteAux);

                    vectorEstados[jugadorObjetivo].parteMechOperativa[parteAux] = false;
                    vectorEstados[jugadorObjetivo].mech.Blindaje[parteAux] = 0;
                    vectorEstados[jugadorObjetivo].mech.EstructuraInterna[parteAux] = 0;

                    int fila = vectorEstados[jugadorObjetivo].filaMapa;
                    int columna = vectorEstados[jugadorObjetivo].columnaMapa;
                    // The severed limb becomes a club in the mech's hex. This is the NumGarrotes
                    // value checked when a player tries to pick up a club.
                    mapaJuego.MapaHex[fila, columna].NumGarrotes++;
                    EventoHexagonoModificado(fila, columna);
                    EventoPintarHexagono(fila, columna);

                    // For a leg, every Retroreactor slot in that location lowers Saltar by one and
                    // every Radiador slot lowers Radiadores by one, after the optional pilot-check
                    // adjustment.
                    if (pm == partesMech.PD || pm == partesMech.PI)
                    {
                        int numActuadoresAmputados = 0;
                        // With pilot checks enabled, losing a leg adds 5 to the general modifier,
                        // minus 2 if that leg's hip was already non-operative and minus 1 for each
                        // of thigh, lower leg and foot already non-operative. For example, a leg
                        // with a destroyed hip adds a net 3.
                        if (configJuego.ChequeosPilotaje)
                        {
                            vectorEstados[jugadorObjetivo].modChequeosGeneral += 5;

                            bool cadOp = true;
                            bool pierOp = true;
                            bool musOp = true;
                            bool pieOp = true;
                            // The countdown from 4 ends the scan once all four actuators of the
                            // lost leg are found. Any actuator never found keeps its flag at true
                            // and subtracts nothing.
                            numActuadoresAmputados = 4;
                            for (int a = 0; a < vectorEstados[jugadorObjetivo].mech.NumActuadores && numActuadoresAmputados > 0; a++)
                            {
                                if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Cadera" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc == parteAux)
                                {
                                    numActuadoresAmputados--;
                                    cadOp = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                                }
                                else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Pierna" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc == parteAux)
                                {
                                    numActuadoresAmputados--;
                                    pierOp = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                                }
                                else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Muslo" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc == parteAux)
                                {
                                    numActuadoresAmputados--;
                                    musOp = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                                }
                                else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Pie" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc == parteAux)
                                {
                                    numActuadoresAmputados--;
                                    pieOp = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                                }
                            }
                            if (!cadOp) vectorEstados[jugadorObjetivo].modChequeosGeneral -= 2;
                            if (!musOp) vectorEstados[jugadorObjetivo].modChequeosGeneral -= 1;
                            if (!pierOp) vectorEstados[jugadorObjetivo].modChequeosGeneral -= 1;
                            if (!pieOp) vectorEstados[jugadorObjetivo].modChequeosGeneral -= 1;
                        }

                        //ver si había retros/radiadores adicionales
                        for (int j = 0; j < vectorEstados[jugadorObjetivo].mech.Slots[parteAux].Length; j++)
                            if (vectorEstados[jugadorObjetivo].mech.Slots[parteAux][j].Nombre == "Retroreactor") vectorEstados[jugadorObjetivo].mech.Saltar--;
                            else if (vectorEstados[jugadorObjetivo].mech.Slots[parteAux][j].Nombre == "Radiador") vectorEstados[jugadorObjetivo].mech.Radiadores--;

                        //ver si quedan patadas en alguna/s piernas
                        vectorEstados[jugadorObjetivo].puedeAtacarPatadasI = false;
                        // Both kick flags end false after losing either leg; the scan below only
                        // decides whether the mech can still move.
                        vectorEstados[jugadorObjetivo].puedeAtacarPatadasD = false;
                        bool cadOp2 = true;
                        bool pierOp2 = true;
                        bool musOp2 = true;
                        bool pieOp2 = true;
                        // Second scan over actuators whose location is not the lost leg. It reads
                        // hip, thigh, lower leg and foot on the remaining side and again stops
                        // after four matches.
                        numActuadoresAmputados = 4;
                        for (int a = 0; a < vectorEstados[jugadorObjetivo].mech.NumActuadores && numActuadoresAmputados > 0; a++)
                        {
                            if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Cadera" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc != parteAux)
                            {
                                numActuadoresAmputados--;
                                cadOp2 = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                            }
                            else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Pierna" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc != parteAux)
                            {
                                numActuadoresAmputados--;
                                pierOp2 = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                            }
                            else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Muslo" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc != parteAux)
                            {
                                numActuadoresAmputados--;
                                musOp2 = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                            }
                            else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Pie" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc != parteAux)
                            {
                                numActuadoresAmputados--;
                                pieOp2 = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                            }
                        }
                        // Because && binds tighter than ||, movement is zeroed and standing up is
                        // blocked if the opposite leg is already non-operative, or if any
                        // remaining leg actuator found is non-operative.
                        if (pm == partesMech.PI && !vectorEstados[jugadorObjetivo].parteMechOperativa[(int)partesMech.PD] ||
                            pm == partesMech.PD && !vectorEstados[jugadorObjetivo].parteMechOperativa[(int)partesMech.PI] ||
                            !cadOp2 || !pieOp2 || !pierOp2 || !musOp2)
                        {
                            vectorEstados[jugadorObjetivo].mech.Andar = 0;
                            vectorEstados[jugadorObjetivo].mech.Correr = 0;
                            vectorEstados[jugadorObjetivo].mech.Saltar = 0;
                            vectorEstados[jugadorObjetivo].puedeLevantarse = false;
                        }

                        // A standing mech falls in its current hex through caidaMech; a mech
                        // already prone is not made to fall again.
                        if (!vectorEstados[jugadorObjetivo].enSuelo)
                        {
                            caidaMech(jugadorObjetivo, vectorEstados[jugadorObjetivo].filaMapa, vectorEstados[jugadorObjetivo].columnaMapa);
                        }
                    }
                    else
                    {
                        // Losing an arm adds 2 to the stand-up modifier, minus 1 for each of that
                        // arm's forearm or arm actuators already non-operative. For example, an
                        // arm whose forearm was destroyed adds a net 1.
                        vectorEstados[jugadorObjetivo].modChequeoLevantarse += 2;
                        // Only the side that was lost loses its physical-weapon and punch options.
                        if (pm == partesMech.BI)
                        {
                            vectorEstados[jugadorObjetivo].puedeAtacarArmasFisicasI = false;
                            vectorEstados[jugadorObjetivo].puedeAtacarPunetazosI = false;
                        }
                        else
                        {
                            vectorEstados[jugadorObjetivo].puedeAtacarArmasFisicasD = false;
                            vectorEstados[jugadorObjetivo].puedeAtacarPunetazosD = false;
                        }

                        // Countdown over the two arm actuators, ending the scan once both are
                        // found in the lost location.
                        int numActuadoresBrazo = 2;
                        bool anteOp = true;
                        bool brazoOp = true;
                        for (int a = 0; a < vectorEstados[jugadorObjetivo].mech.NumActuadores && numActuadoresBrazo > 0; a++)
                        {
                            if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Antebrazo" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc == parteAux)
                            {
                                numActuadoresBrazo--;
                                anteOp = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                            }
                            else if (vectorEstados[jugadorObjetivo].mech.Actuadores[a].Nombre == "Brazo" && vectorEstados[jugadorObjetivo].mech.Actuadores[a].Loc == parteAux)
                            {
                                numActuadoresBrazo--;
                                brazoOp = vectorEstados[jugadorObjetivo].mech.Actuadores[a].Operativo;
                            }
                        }
                        if (!anteOp) vectorEstados[jugadorObjetivo].modChequeoLevantarse -= 1;
                        if (!brazoOp) vectorEstados[jugadorObjetivo].modChequeoLevantarse -= 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Sums terrain to-hit modifiers between two positions. At the target hex, light forest
        /// adds 1, and dense forest or smoke adds 2; light forest with smoke adds 3. A target in
        /// level -1 water subtracts 1, and a shooter in level -1 water adds 1. Each hex returned by
        /// HexagonosLdV then adds 1 for light forest, or 2 for dense forest or smoke. For example,
        /// a target in dense forest behind two light-forest hexes gives 2 + 1 + 1 = 4.
        /// </summary>
        private int calculaModDisparoTerreno(int filM1, int colM1, int nivelM1, int filM2, int colM2, int nivelM2)
        {
            int mod = 0;

            if (mapaJuego.MapaHex[filM2, colM2].Objeto == tipoObjeto.BosqueLigero) mod++;
            if (mapaJuego.MapaHex[filM2, colM2].Objeto == tipoObjeto.BosqueDenso || mapaJuego.MapaHex[filM2, colM2].ConHumo) mod += 2;

            if (mapaJuego.MapaHex[filM2, colM2].TerrenoFinal == tipoTerreno.Agua && mapaJuego.MapaHex[filM2, colM2].Nivel == -1) mod--;

            if (mapaJuego.MapaHex[filM1, colM1].TerrenoFinal == tipoTerreno.Agua && mapaJuego.MapaHex[filM1, colM1].Nivel == -1) mod++;


            System.Collections.ArrayList ldv = mapaJuego.HexagonosLdV(filM1, colM1, nivelM1, filM2, colM2, nivelM2);
            System.Collections.IEnumerator enumerador = ldv.GetEnumerator();
            while (enumerador.MoveNext())
            {
                System.Drawing.Point p = (System.Drawing.Point)enumerador.Current;
                Hexagono h = mapaJuego.MapaHex[p.X, p.Y];
                // Here the checks are else-if, so an intervening light-forest hex with smoke adds
                // only 1, unlike the target hex above.
                if (h.Objeto == tipoObjeto.BosqueLigero) mod++;
                else if (h.Objeto == tipoObjeto.BosqueDenso || h.ConHumo) mod += 2;
            }

            return mod;
        }

        /// <summary>
        /// Maps a 2–12 location roll and the side being hit to a body part. A roll outside 2–12, or
        /// an angle that is none of the four sides, keeps the default CAB. For example, a Frontal 7
        /// gives TC, and a Posterior 7 gives TCa.
        /// </summary>
        private partesMech calculaParteImpactoArma(anguloDisparo direccion, int tiradaLocalizacion)
        {
            partesMech objetivo = partesMech.CAB;
            if (direccion == anguloDisparo.Izquierdo)
            {
                switch (tiradaLocalizacion)
                {
                    case 2:
                    case 7: objetivo = partesMech.TI; break;
                    case 3:
                    case 6: objetivo = partesMech.PI; break;
                    case 4:
                    case 5: objetivo = partesMech.BI; break;
                    case 8: objetivo = partesMech.TC; break;
                    case 9: objetivo = partesMech.TD; break;
                    case 10: objetivo = partesMech.BD; break;
                    case 11: objetivo = partesMech.PD; break;
                    case 12: objetivo = partesMech.CAB; break;
                }
            }
            else if (direccion == anguloDisparo.Frontal)
            {
                switch (tiradaLocalizacion)
                {
                    case 2:
                    case 7: objetivo = partesMech.TC; break;
                    case 4:
                    case 3: objetivo = partesMech.BD; break;
                    case 5: objetivo = partesMech.PD; break;
                    case 6: objetivo = partesMech.TD; break;
                    case 8: objetivo = partesMech.TI; break;
                    case 9: objetivo = partesMech.PI; break;
                    case 10:
                    case 11: objetivo = partesMech.BI; break;
                    case 12: objetivo = partesMech.CAB; break;
                }
            }
            else if (direccion == anguloDisparo.Posterior)
            {
                switch (tiradaLocalizacion)
                {
                    case 2:
                    case 7: objetivo = partesMech.TCa; break;
                    case 4:
                    case 3: objetivo = partesMech.BD; break;
                    case 5: objetivo = partesMech.PD; break;
                    case 6: objetivo = partesMech.TDa; break;
                    case 8: objetivo = partesMech.TIa; break;
                    case 9: objetivo = partesMech.PI; break;
                    case 10:
                    case 11: objetivo = partesMech.BI; break;
                    case 12: objetivo = partesMech.CAB; break;
                }
            }
            else if (direccion == anguloDisparo.Derecho)
            {
                switch (tiradaLocalizacion)
                {
                    case 2:
                    case 7: objetivo = partesMech.TD; break;
                    case 3:
                    case 6: objetivo = partesMech.PD; break;
                    case 4:
                    case 5: objetivo = partesMech.BD; break;
                    case 8: objetivo = partesMech.TC; break;
                    case 9: objetivo = partesMech.TI; break;
                    case 10: objetivo = partesMech.BI; break;
                    case 11: objetivo = partesMech.PI; break;
                    case 12: objetivo = partesMech.CAB; break;
                }
            }

            return objetivo;
        }

        /// <summary>
        /// Works out which side of jugador2 is struck by fire from jugador1, using jugador2's
        /// facing ladoHex. When the mechs are not adjacent, the hex that counts as the shooter is
        /// the last point of the stored line-of-sight list toward jugador2. Returns Error when that
        /// hex is not a neighbour of the target or the facing is not 0–5.
        /// </summary>
        private anguloDisparo direccionDisparo(int jugador1, int jugador2)
        {
            int fila1 = vectorEstados[jugador1].filaMapa;
            int columna1 = vectorEstados[jugador1].columnaMapa;
            int fila2 = vectorEstados[jugador2].filaMapa;
            int columna2 = vectorEstados[jugador2].columnaMapa;

            //si no es adyacente, cojo el último hexágono de la ldv
            if (Mapa.distanciaHexagonos(fila1, columna1, fila2, columna2) > 1)
            {
                // The stored list toward jugador2 must have at least one point here;
                // GetEnumerator(Count - 1, 1) walks only its last element.
                System.Collections.ArrayList ldv = vectorEstados[jugador1].vectorListasHexLDV[jugador2];
                System.Collections.IEnumerator enumerador = ldv.GetEnumerator(ldv.Count - 1, 1);
                enumerador.MoveNext();
                System.Drawing.Point p = (System.Drawing.Point)enumerador.Current;
                fila1 = p.X;
                columna1 = p.Y;
            }
            int indice = vectorEstados[jugador2].ladoHex;

            anguloDisparo direccion = anguloDisparo.Error;

            // Neighbour tests use offset columns: whether the diagonal neighbours sit one row up
            // or at the same row depends on whether the column is even or odd. Each branch picks
            // one relative position, and its switch turns the target's facing into a side. For
            // example, with the target one row above in the same column and facing 0, the result
            // is Posterior.
            if (fila2 == fila1 - 1 && columna2 == columna1)
            {
                switch (indice)
                {
                    case 2:
                    case 3:
                    case 4: direccion = anguloDisparo.Frontal;
                        break;
                    case 5: direccion = anguloDisparo.Izquierdo;
                        break;
                    case 0: direccion = anguloDisparo.Posterior;
                        break;
                    case 1: direccion = anguloDisparo.Derecho;
                        break;
                }
            }
            else if (columna1 % 2 == 0 && fila2 == fila1 - 1 && columna2 == columna1 + 1 ||
                columna1 % 2 != 0 && fila2 == fila1 && columna2 == columna1 + 1)
            {
                switch (indice)
                {
                    case 3:
                    case 4:
                    case 5: direccion = anguloDisparo.Frontal;
                        break;
                    case 0: direccion = anguloDisparo.Izquierdo;
                        break;
                    case 1: direccion = anguloDisparo.Posterior;
                        break;
                    case 2: direccion = anguloDisparo.Derecho;
                        break;
                }
            }
            else if (columna1 % 2 == 0 && fila2 == fila1 && columna2 == columna1 + 1 ||
                columna1 % 2 != 0 && fila2 == fila1 + 1 && columna2 == columna1 + 1)
            {
                switch (indice)
                {
                    case 0:
                    case 4:
                    case 5: direccion = anguloDisparo.Frontal;
                        break;
                    case 1: direccion = anguloDisparo.Izquierdo;
                        break;
                    case 2: direccion = anguloDisparo.Posterior;
                        break;
                    case 3: direccion = anguloDisparo.Derecho;
                        break;
                }
            }
            else if (fila2 == fila1 + 1 && columna2 == columna1)
            {
                switch (indice)
                {
                    case 0:
                    case 1:
                    case 5: direccion = anguloDisparo.Frontal;
                        break;
                    case 2: direccion = anguloDisparo.Izquierdo;
                        break;
                    case 3: direccion = anguloDisparo.Posterior;
                        break;
                    case 4: direccion = anguloDisparo.Derecho;
                        break;
                }
            }
            else if (columna1 % 2 == 0 && fila2 == fila1 && columna2 == columna1 - 1 ||
                columna1 % 2 != 0 && fila2 == fila1 + 1 && columna2 == columna1 - 1)
            {
                switch (indice)
                {
                    case 0:
                    case 1:
                    case 2: direccion = anguloDisparo.Frontal;
                        break;
                    case 3: direccion = anguloDisparo.Izquierdo;
                        break;
                    case 4: direccion = anguloDisparo.Posterior;
                        break;
                    case 5: direccion = anguloDisparo.Derecho;
                        break;
                }
            }
            else if (columna1 % 2 == 0 && fila2 == fila1 - 1 && columna2 == columna1 - 1 ||
                columna1 % 2 != 0 && fila2 == fila1 && columna2 == columna1 - 1)
            {
                switch (indice)
                {
                    case 1:
                    case 2:
                    case 3: direccion = anguloDisparo.Frontal;
                        break;
                    case 4: direccion = anguloDisparo.Izquierdo;
                        break;
                    case 5: direccion = anguloDisparo.Posterior;
                        break;
                    case 0: direccion = anguloDisparo.Derecho;
                        break;
                }
            }

            return direccion;
        }

        /// <summary>
        /// True if any operative location among the 11 (indices 0–10) of the target has a turn
        /// number below turnoActual in the attacker's parteConNarcTurnoJugador table for that
        /// target.
        /// </summary>
        private bool tieneNarc(int jugadorActual, int jugadorObjetivo, int turnoActual)
        {
            for (int i = 0; i < 11; i++)
            {
                if (vectorEstados[jugadorObjetivo].parteMechOperativa[i] && vectorEstados[jugadorActual].parteConNarcTurnoJugador[jugadorObjetivo, i] < turnoActual) return true;
            }
            return false;
        }

        /// <summary>
        /// Same scan as tieneNarc, reading the parteConiNarcTurnoJugador table instead.
        /// </summary>
        private bool tieneiNarc(int jugadorActual, int jugadorObjetivo, int turnoActual)
        {
            for (int i = 0; i < 11; i++)
            {
                if (vectorEstados[jugadorObjetivo].parteMechOperativa[i] && vectorEstados[jugadorActual].parteConiNarcTurnoJugador[jugadorObjetivo, i] < turnoActual) return true;
            }
            return false;
        }

        /// <summary>
        /// Base weapon to-hit number: the pilot's habilidadDisparo, plus movement (walk 1, run 2,
        /// jump 3, anything else 0), plus 2 when prone and one more if either arm is gone, plus
        /// heat. Heat adds 1 at 8–12, 2 at 13–16, 3 at 17–23 and 4 at 24 or more. For example,
        /// skill 4 after running with heat 14 gives 4 + 2 + 2 = 8.
        /// </summary>
        int calculaTiradaBaseImpactarArma(int jugadorActual)
        {
            int tiradaBase = vectorEstados[jugadorActual].mechWarrior.habilidadDisparo;
            int modMovimiento = 0;
            switch (vectorEstados[jugadorActual].tipoMovimiento)
            {
                case tipoMov.Andar: modMovimiento = 1; break;
                case tipoMov.Correr: modMovimiento = 2; break;
                case tipoMov.Saltar: modMovimiento = 3; break;
            }
            tiradaBase += modMovimiento;

            if (vectorEstados[jugadorActual].enSuelo)
            {
                tiradaBase += 2;
                if (!vectorEstados[jugadorActual].parteMechOperativa[(int)partesMech.BD] || !vectorEstados[jugadorActual].parteMechOperativa[(int)partesMech.BI]) tiradaBase++;
            }

            int calor = vectorEstados[jugadorActual].calorActual;
            if (calor >= 8 && calor <= 12) tiradaBase++;
            else if (calor >= 13 && calor <= 16) tiradaBase += 2;
            else if (calor >= 17 && calor <= 23) tiradaBase += 3;
            else if (calor >= 24) tiradaBase += 4;


            return tiradaBase;
        }

        /// <summary>
        /// Physical attacks start from the movement modifier alone: no pilot skill, prone or heat
        /// terms. A mech that jumped starts at 3, and one with any other movement type than walk,
        /// run or jump starts at 0.
        /// </summary>
        int calculaTiradaBaseImpactarFisico(int jugadorActual)
        {
            int tiradaBase = 0;
            int modMovimiento = 0;
            switch (vectorEstados[jugadorActual].tipoMovimiento)
            {
                case tipoMov.Andar: modMovimiento = 1; break;
                case tipoMov.Correr: modMovimiento = 2; break;
                case tipoMov.Saltar: modMovimiento = 3; break;
            }
            tiradaBase += modMovimiento;

            return tiradaBase;
        }

        #endregion

        #endregion
    }
}
