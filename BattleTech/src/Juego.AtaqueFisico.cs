using System;
using System.Drawing;

namespace BattleTech
{
    public partial class Juego
    {
        
        /// <summary>
        /// Handles one player of the physical attack phase. A player with no usable attack is
        /// skipped by recursing with the next index. After the last index it resets to 0 and
        /// resolves the phase. A player who can attack gets the controls, and the sequence resumes
        /// from aceptarAtaqueFisicoJugador instead.
        /// </summary>
        private void faseAtaqueFisicoJugador()
        {
            faseActual = faseJuego.AtaqueFisico;

            // The phase heading is logged only once, when the first player starts.
            if (indiceJugador == 0)
                EventoTextoLog("Fase Ataques Físicos Turno " + Turno + ":" + Environment.NewLine);

            Jugador = vectorNumerosJugador[indiceJugador];

            if (vectorEstados[Jugador].mechOperativo)
            {
                vectorEstados[Jugador].ultimoTurno = Turno;
                vectorEstados[Jugador].ultimaFase = faseActual;
                // The physical attack check counter starts from zero for each player's turn.
                vectorEstados[Jugador].numChequeosAtaqueFisico = 0;

                // Picking up a club this turn costs the whole physical attack, whatever else the
                // mech could do.
                if (!vectorEstados[Jugador].cogioGarroteTurno)
                {
                    bool brazoIDisparado = false, brazoDDisparado = false, piernaIDisparada = false, piernaDDisparada = false;
                    // With no weapon attack this turn, every location counts as unfired.
                    if (vectorEstados[Jugador].AtaqueArmasTurno != null)
                    {
                        brazoIDisparado = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BI];
                        brazoDDisparado = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BD];
                        piernaIDisparada = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PI];
                        piernaDDisparada = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PD];
                    }

                    // Counts every available physical option; only whether it is above zero
                    // matters. Weapons count only in an arm with both hand and shoulder, an
                    // allowed weapon attack, and a location that did not fire this turn.
                    int contArmasFisicas = 0;
                    for (int i = 0; i < vectorEstados[Jugador].mech.NumEquipo; i++)
                        if (vectorEstados[Jugador].mech.Equipo[i].Clase == claseSlot.ARMAFISICA && vectorEstados[Jugador].mech.Equipo[i].Operativo 
                            && vectorEstados[Jugador].parteMechOperativa[vectorEstados[Jugador].mech.Equipo[i].Loc])
                            if (vectorEstados[Jugador].AtaqueArmasTurno == null || !vectorEstados[Jugador].vectorLocDisparadasTurno[vectorEstados[Jugador].mech.Equipo[i].Loc])
                                if ((vectorEstados[Jugador].mech.Equipo[i].Loc == (int)partesMech.BI && vectorEstados[Jugador].mech.ManoIzda && vectorEstados[Jugador].mech.HombroIzdo && vectorEstados[Jugador].puedeAtacarArmasFisicasI) ||
                                    (vectorEstados[Jugador].mech.Equipo[i].Loc == (int)partesMech.BD && vectorEstados[Jugador].mech.ManoDcha && vectorEstados[Jugador].mech.HombroDcho && vectorEstados[Jugador].puedeAtacarArmasFisicasD))
                                    contArmasFisicas++;


                    bool puedePunetazoD = false, puedePunetazoI = false, puedePatadaI = false, puedePatadaD = false;
                    bool puedeGarrote = false;
                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI] && vectorEstados[Jugador].mech.HombroIzdo && !brazoIDisparado && vectorEstados[Jugador].puedeAtacarPunetazosI)
                    {
                        contArmasFisicas++;
                        puedePunetazoI = true;
                    }
                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] && vectorEstados[Jugador].mech.HombroDcho && !brazoDDisparado && vectorEstados[Jugador].puedeAtacarPunetazosD)
                    {
                        contArmasFisicas++;
                        puedePunetazoD = true;
                    }
                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.PI] && !piernaIDisparada && vectorEstados[Jugador].puedeAtacarPatadasI)
                    {
                        contArmasFisicas++;
                        puedePatadaI = true;
                    }
                    if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.PD] && !piernaDDisparada && vectorEstados[Jugador].puedeAtacarPatadasD)
                    {
                        contArmasFisicas++;
                        puedePatadaD = true;
                    }

                    // The club needs both arms operative, both shoulders, neither arm fired, and
                    // weapon attacks allowed on both sides.
                    if (vectorEstados[Jugador].conGarrote && vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI] && vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] &&
                        vectorEstados[Jugador].mech.HombroIzdo && !brazoIDisparado && vectorEstados[Jugador].mech.HombroDcho && !brazoDDisparado &&
                        vectorEstados[Jugador].puedeAtacarArmasFisicasI && vectorEstados[Jugador].puedeAtacarArmasFisicasD)
                    {
                        contArmasFisicas++;
                        puedeGarrote = true;
                    }

                    // A prone, unconscious or disconnected pilot gets no controls even when
                    // options exist, and is handled like a player with none.
                    if (contArmasFisicas > 0 && !vectorEstados[Jugador].enSuelo && vectorEstados[Jugador].mechWarrior.consciente && !vectorEstados[Jugador].mechDesconectado)
                       EventoPonerControlAtaqueFisico(Jugador, numJugadores, ref vectorEstados, puedePunetazoI, puedePunetazoD, puedePatadaI, puedePatadaD, puedeGarrote);
                    else
                    {
                        if (vectorEstados[Jugador].mechOperativo)
                            EventoTextoLog("\t- Jugador " + Jugador.ToString() + ":" + Environment.NewLine);

                        // A null attack marks this player as having no physical attack this turn;
                        // no to-hit numbers are computed for it.
                        vectorEstados[Jugador].AtaqueFisicoTurno = null;

                        if (indiceJugador < numJugadores - 1)
                        {
                            indiceJugador++;
                            faseAtaqueFisicoJugador();
                        }
                        else
                        {
                            indiceJugador = 0;
                            resolverAtaqueFisicoJugador();
                        }
                    }

                }
                else
                {
                    if (vectorEstados[Jugador].mechOperativo)
                    {
                        EventoTextoLog("\t- Jugador " + Jugador.ToString() + ":" + Environment.NewLine);
                        EventoTextoLog("\t  Ataque físico perdido por coger Garrote." + Environment.NewLine);
                    }

                    vectorEstados[Jugador].AtaqueFisicoTurno = null;

                    if (indiceJugador < numJugadores - 1)
                    {
                        indiceJugador++;
                        faseAtaqueFisicoJugador();
                    }
                    else
                    {
                        indiceJugador = 0;
                        resolverAtaqueFisicoJugador();
                    }
                }
            }
            else // Caso en que no esta operativo
            {
                vectorEstados[Jugador].AtaqueFisicoTurno = null;

                if (indiceJugador < numJugadores - 1)
                {
                    indiceJugador++;
                    faseAtaqueFisicoJugador();
                }
                else
                {
                    indiceJugador = 0;
                    resolverAtaqueFisicoJugador();
                }
            }
        }

        /* comprobarAtaqueFisicoJugador devuelve false si la configuración del ataque físico es errónea. Devuelve True si es aceptable */
        public bool comprobarAtaqueFisicoJugador(ref string msgFallo)
        {
            msgFallo = "";

            // The attack is rebuilt from datosAccionAtaFisico on every check. The last checked
            // configuration is the one aceptarAtaqueFisicoJugador scores. Only the first failure
            // found is reported in msgFallo.
            vectorEstados[Jugador].AtaqueFisicoTurno = new DatosAtaqueFisico(datosAccionAtaFisico, vectorEstados[Jugador].mech);

            for (int i = 0; i < vectorEstados[Jugador].AtaqueFisicoTurno.vectorArmas.Length; i++)
                if (vectorEstados[Jugador].AtaqueFisicoTurno.vectorDisparadas[i])
                {
                    InfoEquipo arma = vectorEstados[Jugador].AtaqueFisicoTurno.vectorArmas[i];

                    if (vectorEstados[Jugador].AtaqueFisicoTurno.vectorTipoObjetivos[i] == tipoObjetivo.Nada)
                    {
                        msgFallo = "Ningún objetivo seleccionado para el arma " + vectorEstados[Jugador].AtaqueFisicoTurno.vectorArmas[i].ToString() + "." + Environment.NewLine +
                            "Seleccione un objetivo.";
                        return false;
                    }


                    int fila = vectorEstados[Jugador].AtaqueFisicoTurno.vectorObjetivos[i].X;
                    int col = vectorEstados[Jugador].AtaqueFisicoTurno.vectorObjetivos[i].Y;
                    // Only adjacent targets pass; distance 0, the attacker's own hex, is not
                    // rejected here.
                    int distanciaObjetivo = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, fila, col);

                    if (distanciaObjetivo > 1)
                    {
                        msgFallo = "El objetivo del arma " + arma.ToString() + " no está adyacente." + Environment.NewLine +
                            "Desabilite el arma o elija otro objetivo.";
                        return false;
                    }

                    // Si el tipo es Hex comprobar Angulo de disparo
                    if (vectorEstados[Jugador].AtaqueFisicoTurno.vectorTipoObjetivos[i] == tipoObjetivo.Hexagono)
                    {
                        // Leg attacks aim by the hex facing and arm attacks by the torso facing,
                        // so a twisted torso changes only what the arms can reach.
                        int ladoLanzamiento = (arma.Loc == (int)partesMech.PI || arma.Loc == (int)partesMech.PD) ? vectorEstados[Jugador].ladoHex : vectorEstados[Jugador].ladoTorso;
                        anguloDisparo angulo = mapaJuego.anguloDeDisparo(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, ladoLanzamiento, fila, col);

                        // Forward-mounted weapons need the front arc and rear-mounted ones the
                        // rear arc. Weapons in an arm may also strike into that arm's own side
                        // arc.
                        if(!((!arma.MontajeTrasero && angulo == anguloDisparo.Frontal)  || 
                            (arma.MontajeTrasero && angulo == anguloDisparo.Posterior) || 
                            (arma.Loc == (int)partesMech.BD && angulo == anguloDisparo.Derecho) || 
                            (arma.Loc == (int)partesMech.BI && angulo == anguloDisparo.Izquierdo)))
                        {
                            msgFallo = "La casilla objetivo no está en el ángulo" + Environment.NewLine +
                                "de disparo adecuado con respecto al arma " + arma.ToString() + "." + Environment.NewLine +
                                "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }
                    }

                    else if (vectorEstados[Jugador].AtaqueFisicoTurno.vectorTipoObjetivos[i] == tipoObjetivo.Mech)
                    {
                        // Takes the first operative mech standing in the target hex.
                        int indiceJugadorObj = -1;

                        // buscar el jugador
                        for (int j = 0; j < vectorEstados.Length && indiceJugadorObj == -1; j++)
                            if (vectorEstados[j].mechOperativo && vectorEstados[j].filaMapa == fila && vectorEstados[j].columnaMapa== col )
                                indiceJugadorObj = j;

                        // Mech targets use the precomputed angle per player index, legs from the
                        // leg table and everything else from the torso table.
                        anguloDisparo angulo = (arma.Loc == (int)partesMech.PI || arma.Loc == (int)partesMech.PD) ? vectorEstados[Jugador].vectorAngulosPiernas[indiceJugadorObj] : vectorEstados[Jugador].vectorAngulosTorso[indiceJugadorObj];

                        if (!((!arma.MontajeTrasero && angulo == anguloDisparo.Frontal) || 
                            (arma.MontajeTrasero && angulo == anguloDisparo.Posterior) || 
                            (arma.Loc == (int)partesMech.BD && angulo == anguloDisparo.Derecho) || 
                            (arma.Loc == (int)partesMech.BI && angulo == anguloDisparo.Izquierdo)))
                        {
                            msgFallo = "La casilla objetivo no está en el ángulo" + Environment.NewLine +
                                "de disparo adecuado con respecto al arma " + arma.ToString() + "." + Environment.NewLine +
                                "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }

                        // Repeats the limb availability test from the phase step so the chosen
                        // weapons are checked against it.
                        bool brazoIDisparado = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BI];
                        bool brazoDDisparado = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.BD];
                        bool piernaIDisparada = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PI];
                        bool piernaDDisparada = vectorEstados[Jugador].vectorLocDisparadasTurno[(int)partesMech.PD];

                        bool puedePunetazoD = false, puedePunetazoI = false, puedePatadaI = false, puedePatadaD = false;
                        bool puedeGarrote = false;
                        if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI] && vectorEstados[Jugador].mech.HombroIzdo && !brazoIDisparado && vectorEstados[Jugador].puedeAtacarPunetazosI)
                            puedePunetazoI = true;
                        if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] && vectorEstados[Jugador].mech.HombroDcho && !brazoDDisparado && vectorEstados[Jugador].puedeAtacarPunetazosD)
                            puedePunetazoD = true;
                        if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.PI] && !piernaIDisparada && vectorEstados[Jugador].puedeAtacarPatadasI)
                            puedePatadaI = true;
                        if (vectorEstados[Jugador].parteMechOperativa[(int)partesMech.PD] && !piernaDDisparada && vectorEstados[Jugador].puedeAtacarPatadasD)
                            puedePatadaD = true;
                        if (vectorEstados[Jugador].conGarrote && vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BI] && vectorEstados[Jugador].parteMechOperativa[(int)partesMech.BD] &&
                            vectorEstados[Jugador].mech.HombroIzdo && !brazoIDisparado && vectorEstados[Jugador].mech.HombroDcho && !brazoDDisparado &&
                            vectorEstados[Jugador].puedeAtacarArmasFisicasI && vectorEstados[Jugador].puedeAtacarArmasFisicasD)
                            puedeGarrote = true;


                        // Comprobar si el arma en esta localizacion ya se disparado en la fase de ataque
                        if (vectorEstados[Jugador].vectorLocDisparadasTurno[arma.Loc])
                        {
                            // A location fired in the weapon phase cannot make a physical attack
                            // in the same turn.
                            partesMech parteArma = (partesMech)arma.Loc;
                            msgFallo = "No se puede usar el arma " + arma.ToString() + " porque " + parteArma.ToString() + " ya se ha usado en la Fase de Ataque con Armas." +
                                Environment.NewLine + "Desabilite el arma.";
                            return false;
                        }

                        // Comprobar puñetazo con BI
                        if (arma.Nombre == "Puño" && arma.Loc == (int)partesMech.BI && !puedePunetazoI)
                        {
                            msgFallo = "Actualmente el mech no puede dar puñetazos con el BI." + Environment.NewLine +
                                "Desabilite el arma " + arma.ToString() + ".";
                            return false;
                        }
                        // Comprobar puñetazo con BD
                        if (arma.Nombre == "Puño" && arma.Loc == (int)partesMech.BD && !puedePunetazoD)
                        {
                            msgFallo = "Actualmente el mech no puede dar puñetazos con el BD." + Environment.NewLine +
                                "Desabilite el arma " + arma.ToString() + ".";
                            return false;
                        }
                        // Comprobar Patada con PI
                        if (arma.Nombre == "Pierna" && arma.Loc == (int)partesMech.PI && !puedePatadaI)
                        {
                            msgFallo = "Actualmente el mech no puede dar patadas con la PI." + Environment.NewLine +
                                "Desabilite el arma " + arma.ToString() + ".";
                            return false;
                        }
                        // Comprobar Patada con PD
                        if (arma.Nombre == "Pierna" && arma.Loc == (int)partesMech.PD && !puedePatadaD)
                        {
                            msgFallo = "Actualmente el mech no puede dar patadas con la PD." + Environment.NewLine +
                                "Desabilite el arma " + arma.ToString() + ".";
                            return false;
                        }
                        // Comprobar Garrote
                        if (arma.Nombre == "Garrote" && !puedeGarrote)
                        {
                            msgFallo = "Actualmente el mech no puede dar garrotazos." + Environment.NewLine +
                                "Desabilite el arma " + arma.ToString() + ".";
                            return false;
                        }

                        // Comprobar Alcance (las restricciones de ataque físico varían según los niveles)
                        int nivelRealMech = mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].Nivel + 1;
                        // The height compared is the hex level plus one, less one in a river hex
                        // without a road. Example: a level 2 river hex gives 2, or 3 if it also
                        // has a road.
                        if (!mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].ConCarretera && mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].ConRio)
                            nivelRealMech--;   // Hay que mirar el nivel sin profundidad de rio

                        int nivelRealObjetivo = mapaJuego.MapaHex[vectorEstados[indiceJugadorObj].filaMapa, vectorEstados[indiceJugadorObj].columnaMapa].Nivel + 1;
                        if (!mapaJuego.MapaHex[vectorEstados[indiceJugadorObj].filaMapa, vectorEstados[indiceJugadorObj].columnaMapa].ConCarretera && mapaJuego.MapaHex[vectorEstados[indiceJugadorObj].filaMapa, vectorEstados[indiceJugadorObj].columnaMapa].ConRio)
                            nivelRealObjetivo--;   // Hay que mirar el nivel sin profundidad de rio

                        // Reach rules by the height difference. More than one level apart always
                        // fails. On equal levels a prone attacker cannot attack, and a prone
                        // target can only be kicked. When the attacker is one level higher, a
                        // prone target and punches both fail. When the attacker is one level
                        // lower, kicks fail. Example: attacker on a plain level 3 hex (4) against
                        // a target on a plain level 2 hex (3) is a difference of 1 with the
                        // attacker higher, so a punch is rejected.
                        if (Math.Abs(nivelRealMech - nivelRealObjetivo) > 1)
                        {
                            msgFallo = "El objetivo del arma " + arma.ToString() + " esta fuera de alcance." + Environment.NewLine +
                                "Desabilite el arma o elija otro objetivo.";
                            return false;
                        }
                        else if (Math.Abs(nivelRealMech - nivelRealObjetivo) == 0)
                        {
                            if (vectorEstados[Jugador].enSuelo)
                            {
                                msgFallo = "El mech no puede realizar ataque físicos porque está en el suelo." + Environment.NewLine +
                                    "Desabilite el arma o elija otro objetivo.";
                                return false;
                            }
                            // Only kicks reach a prone target on the same level.
                            if (vectorEstados[indiceJugadorObj].enSuelo && arma.Nombre != "Pierna")
                            {
                                msgFallo = "El objetivo del arma " + arma.ToString() + " esta fuera de alcance." + Environment.NewLine +
                                    "Desabilite el arma o elija otro objetivo.";
                                return false;
                            }
                        }
                        else if (Math.Abs(nivelRealMech - nivelRealObjetivo) == 1)
                            if (nivelRealMech > nivelRealObjetivo)
                            {
                                if (vectorEstados[indiceJugadorObj].enSuelo)
                                {
                                    msgFallo = "El objetivo del arma " + arma.ToString() + " esta fuera de alcance." + Environment.NewLine +
                                        "Desabilite el arma o elija otro objetivo.";
                                    return false;
                                }
                                if (arma.Nombre == "Puño")
                                {
                                    msgFallo = "El objetivo del arma " + arma.ToString() + " esta fuera de alcance de los puñetazos." + Environment.NewLine +
                                        "Desabilite el arma o elija otro objetivo.";
                                    return false;
                                }
                            }
                            else if(arma.Nombre == "Pierna")
                            {
                                msgFallo = "El objetivo del arma " + arma.ToString() + " esta fuera de alcance para las patadas." + Environment.NewLine +
                                        "Desabilite el arma o elija otro objetivo.";
                                return false;
                            }
                    }

                }


            // vectorLocDisparadas counts selected weapons per location; more than one in any
            // location fails.
            for (int i = 0; i < vectorEstados[Jugador].AtaqueFisicoTurno.vectorLocDisparadas.Length; i++)
                if (vectorEstados[Jugador].AtaqueFisicoTurno.vectorLocDisparadas[i] > 1)
                {
                    partesMech parteArma = (partesMech)i;
                    msgFallo = "No se puede usar más de un arma física de " + parteArma.ToString() + "." + Environment.NewLine +
                    "Corrijalo.";
                    return false;
                }

            // Comprobar si hay o no dos patadas
            if (vectorEstados[Jugador].AtaqueFisicoTurno.vectorLocDisparadas[(int)partesMech.PI] >= 1 && vectorEstados[Jugador].AtaqueFisicoTurno.vectorLocDisparadas[(int)partesMech.PD] >= 1 )
            {
                // One kick per turn at most, even with both legs free.
                msgFallo = "No se pueden dar dos patadas en el mismo turno." + Environment.NewLine +
                    "Corrijalo.";
                return false;
            }

            return true;
        }

        /// <summary>
        /// Removes the controls and computes this player's to-hit numbers before moving on. It
        /// advances to the next player, or resolves the phase after the last, as the phase step
        /// does.
        /// </summary>
        public void aceptarAtaqueFisicoJugador()
        {
            EventoQuitarControl();
            calculaTiradasImpactarAtaqueFisico(Jugador);

            if (indiceJugador < numJugadores - 1)
            {
                indiceJugador++;
                faseAtaqueFisicoJugador();
            }
            else
            {
                indiceJugador = 0;
                resolverAtaqueFisicoJugador();
            }

        }

        // Devuelve true si el atacante, el objetivo o la línea de visión están bajo la interferencia de algún ECM Guardián
        private bool interferenciaECMGuardian(int jugadorActual, int filDest, int colDest, System.Collections.ArrayList LDV)
        {
            // Positions are stored as Point with X as row and Y as column, matching how the LDV
            // points are read.
            System.Collections.ArrayList vectorPosConECM = new System.Collections.ArrayList();

            for (int i = 0; i < numJugadores; i++)
                if (i != jugadorActual)
                {
                    bool tieneECM = false;
                    for (int j = 0; j < vectorEstados[i].mech.Equipo.Length && !tieneECM; j++)
                        if (vectorEstados[i].mech.Equipo[j].Nombre == "ECM Guardián" && vectorEstados[i].mech.Equipo[j].Operativo)
                        {
                            tieneECM = true;
                            vectorPosConECM.Add(new Point(vectorEstados[i].filaMapa, vectorEstados[i].columnaMapa));
                        }
                }

            foreach (Point posECM in vectorPosConECM)
            {
                // Interference reaches up to 6 hexes inclusive from a holder. It applies to the
                // attacker, the destination or any line of sight hex.
                if (Mapa.distanciaHexagonos(vectorEstados[jugadorActual].filaMapa, vectorEstados[jugadorActual].columnaMapa, posECM.X, posECM.Y) <= 6)
                    return true;

                if (Mapa.distanciaHexagonos(filDest, colDest, posECM.X, posECM.Y) <= 6)
                    return true;

                foreach (Point posLDV in LDV)
                    if (Mapa.distanciaHexagonos(posLDV.X, posLDV.Y, posECM.X, posECM.Y) <= 6)
                        return true;

            }

            return false;
        }

        /// <summary>
        /// The target number is purely additive. Base: punch 4, kick 5, club 4, axe 4, sword 2, any
        /// other weapon 4. Then the attacker's limb modifiers, the target's state and the terrain
        /// are added. Example: a kick with modifier 0 against a target that moved 6 hexes and
        /// jumped gives 5 + 2 + 1 = 8 before terrain.
        /// </summary>
        private int calculaTiradaImpactarFisicoMech(int jugadorActual, InfoEquipo arma, int jugadorObjetivo)
        {
            int td = 0;

            if (arma.Nombre == "Puño")
            {
                td += 4;
                if (arma.Loc == (int)partesMech.BI)
                    td += vectorEstados[jugadorActual].modAtacarPunetazosI;
                else
                    td += vectorEstados[jugadorActual].modAtacarPunetazosD;
            }
            else if (arma.Nombre == "Pierna")
            {
                td += 5;
                if (arma.Loc == (int)partesMech.PI)
                    td += vectorEstados[jugadorActual].modAtacarPatadasI;
                else
                    td += vectorEstados[jugadorActual].modAtacarPatadasD;
            }
            else if (arma.Nombre == "Garrote")
            {
                td += 4;
                // The club adds both arm modifiers, since it uses both arms.
                td += vectorEstados[jugadorActual].modAtacarArmasFisicasI + vectorEstados[jugadorActual].modAtacarArmasFisicasD;
            }
            else
            {
                if (arma.Nombre == "Hacha")
                    td += 4;
                else if (arma.Nombre == "Espada")
                    td += 2;
                else
                    td += 4;

                // Any weapon not in the left arm takes the right arm modifier.
                if (arma.Loc == (int)partesMech.BI)
                    td += vectorEstados[jugadorActual].modAtacarArmasFisicasI;
                else
                    td += vectorEstados[jugadorActual].modAtacarArmasFisicasD;
            }

            // An immobile, unconscious target takes -4 and skips the movement modifiers.
            // Otherwise, distance moved adds 0 for 0–2, +1 for 3–4, +2 for 5–6, +3 for 7–9, +4 for
            // 10 or more, and jumping adds another +1.
            if (vectorEstados[jugadorObjetivo].tipoMovimiento == tipoMov.Inmovil && !vectorEstados[jugadorObjetivo].mechWarrior.consciente)
                td += -4;
            else
            {
                int distRecorrida = vectorEstados[jugadorObjetivo].distanciaRecorrida;
                if (distRecorrida >= 3 && distRecorrida <= 4)
                    td += 1;
                else if (distRecorrida >= 5 && distRecorrida <= 6)
                    td += 2;
                else if (distRecorrida >= 7 && distRecorrida <= 9)
                    td += 3;
                else if (distRecorrida >= 10)
                    td += 4;

                if (vectorEstados[jugadorObjetivo].tipoMovimiento == tipoMov.Saltar)
                    td += 1;
            }

            // Prone and stuck targets each take -2, and both apply together.
            if (vectorEstados[jugadorObjetivo].enSuelo)
                td += -2;

            if (vectorEstados[jugadorObjetivo].atascado)
                td += -2;

            // Terreno
            int filaAtacante = vectorEstados[jugadorActual].filaMapa;
            int colAtacante = vectorEstados[jugadorActual].columnaMapa;
            // Heights here are the hex level plus one, with no river adjustment, unlike the reach
            // check in comprobarAtaqueFisicoJugador.
            int nivelRealAtacante = mapaJuego.MapaHex[filaAtacante, colAtacante].Nivel + 1;

            int filaObjetivo = vectorEstados[jugadorObjetivo].filaMapa;
            int colObjetivo = vectorEstados[jugadorObjetivo].columnaMapa;
            int nivelRealObjetivo = mapaJuego.MapaHex[filaObjetivo, colObjetivo].Nivel + 1;

            td += calculaModDisparoTerreno(filaAtacante, colAtacante, nivelRealAtacante, filaObjetivo, colObjetivo, nivelRealObjetivo);

            return td;
        }


        /// <summary>
        /// Fills vectorTiradasImpactarMech for each selected weapon aimed at a mech. It skips the
        /// whole attack if the attacker is not operative or its pilot is unconscious. Hex targets
        /// and slots whose target mech is not found keep their previous value.
        /// </summary>
        private void calculaTiradasImpactarAtaqueFisico(int jugadorActual)
        {

            if (vectorEstados[jugadorActual].mechOperativo && vectorEstados[jugadorActual].mechWarrior.consciente)
            {
                int tdBase = calculaTiradaBaseImpactarFisico(jugadorActual);

                // Bucle por cada arma física del jugador atacante
                for (int i = 0; i < vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorArmas.Length; i++)
                    if (vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorDisparadas[i])
                    {
                        InfoEquipo arma = vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorArmas[i];

                        // El número del jugador objetivo
                        int indiceJugadorObj = -1;

                        // The target is looked up again by map position at calculation time, not
                        // carried over from the check.
                        for (int j = 0; j < vectorEstados.Length && indiceJugadorObj == -1; j++)
                            if (vectorEstados[j].mechOperativo && vectorEstados[j].filaMapa == vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorObjetivos[i].X && vectorEstados[j].columnaMapa == vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorObjetivos[i].Y)
                                indiceJugadorObj = j;

                        if (indiceJugadorObj != -1 && vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorTipoObjetivos[i] == tipoObjetivo.Mech)
                        {
                            // The shared base number is added to the per weapon, per target
                            // number.
                            int tdTodo = tdBase + calculaTiradaImpactarFisicoMech(jugadorActual, arma, indiceJugadorObj);
                            vectorEstados[jugadorActual].AtaqueFisicoTurno.vectorTiradasImpactarMech[i] = tdTodo;
                        }
                    }
            }
        }
    }
}
