/*
 * Resolves the weapon-attack phase for every player, one player per call, in the order held by
 * vectorNumerosJugador, by calling itself recursively while indiceJugador moves through the turn
 * positions. For each player with a declared AtaqueArmasTurno it either tries to pick up a club
 * from the mech's own hex, or walks the parallel arrays of that declaration. For each weapon
 * marked as fired it rolls 2d6 to hit a mech and spreads damage over hit locations. Misses, hex
 * targets and incendiary ammo go on to a hex attack that can damage woods and buildings or start
 * fires, and every counted shot adds heat and spends ammunition. The last call raises the state
 * events and ends the game when one or no mechs remain operative. Otherwise it runs the piloting
 * checks, resets indiceJugador and moves to the physical-attack, heat or end-of-turn phase.
 * Everything goes through shared class state: vectorEstados, mapaJuego, generador, configJuego and
 * the Evento delegates.
 */
using System;
using System.Windows.Forms;
using System.Collections;

namespace BattleTech
{
    public partial class Juego
    {
        /// <summary>
        /// Handles the turn position indiceJugador and then calls itself with the index raised by
        /// one, so a single call made with indiceJugador at 0 resolves all numJugadores players.
        /// With 4 players the calls nest 4 deep and only the innermost one runs the end-of-phase
        /// block. The method never sets indiceJugador on entry, so the caller must leave it at the
        /// first position; the final call sets it back to 0.
        /// </summary>
        private void resolverAtaqueArmasJugador()
        {
            // Jugador is a class field, not a local, and it stays set after this method. It turns
            // the turn position into a player number: with vectorNumerosJugador = {2, 0, 1},
            // position 0 resolves player 2. All vectorEstados lookups below use that player
            // number.
            Jugador = vectorNumerosJugador[indiceJugador];

            // A player with no declared weapon attack skips the whole block, including the heat
            // log at the end, and goes straight to the recursion step.
            if (vectorEstados[Jugador].AtaqueArmasTurno != null)
            {
                // Prints one header per attacking player, so every line logged below belongs to
                // this player until the next header.
                EventoTextoLog.Invoke("	- Jugador " + Jugador
                    + ":" + Environment.NewLine);

                // Picking up a club takes the place of the whole weapon attack. When cogerGarrote
                // is set, the weapon loop in the else branch does not run and no weapon heat or
                // ammunition is counted.
                if (vectorEstados[Jugador].AtaqueArmasTurno.cogerGarrote)
                {
                    // The turn flag is set before the code checks whether a club is available, so
                    // it is true even when every source below fails.
                    vectorEstados[Jugador].cogioGarroteTurno = true;
                    // The pick-up uses the hex the attacking mech stands on, indexed [row, column]
                    // as everywhere else in the map.
                    Hexagono hex = mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa,
                        vectorEstados[Jugador].columnaMapa];

                    // The sources are tried in this order: loose clubs stored on the hex, then
                    // woods, then a collapsed building that is not light. Only the first branch
                    // uses anything up, taking one from the hex counter.
                    if (hex.NumGarrotes > 0)
                    {
                        vectorEstados[Jugador].conGarrote = true;
                        // tipoGarrote 0 is the value logged as a club ready to use without limit.
                        // The woods branch uses 1, which is logged as good for a single impact.
                        vectorEstados[Jugador].tipoGarrote = 0;
                        // The counter goes down before the events are raised, so the map view
                        // redraws the hex with one fewer club left.
                        hex.NumGarrotes--;

                        // The hex is marked as modified and then repainted, the same pair of
                        // events used wherever this method changes terrain.
                        EventoHexagonoModificado.Invoke(
                            vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);
                        EventoPintarHexagono.Invoke(
                            vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa);

                        // Confirms the club from the hex stock. Nothing else is logged for the
                        // pick-up apart from the heat line printed after the branch.
                        EventoTextoLog.Invoke("	  >> Garrote"
                            + " listo para usar." + Environment.NewLine);
                    }
                    else if (hex.Objeto == tipoObjeto.BosqueLigero
                        || hex.Objeto == tipoObjeto.BosqueDenso)
                    {
                        // Woods give a club without changing the hex, so no hex events are raised
                        // here.
                        vectorEstados[Jugador].conGarrote = true;
                        vectorEstados[Jugador].tipoGarrote = 1;

                        EventoTextoLog.Invoke("	  >> Garrote"
                            + " listo para usar (1 sólo impacto)." + Environment.NewLine);
                    }
                    else if (hex.edificioDerrumbado && hex.Objeto != tipoObjeto.EdificioLigero)
                    {
                        // Si ha cogido un garrote de un edificio derrumbado
                        // hay que tirar para ver si el garrote está entero
                        int tiradaGarrote = 5;

                        // The target number starts at 5 and becomes 6 for EdificioPesado or 7 for
                        // EdificioMedio. EdificioLigero never gets here, and any other collapsed
                        // building type keeps 5. For example, a roll of 6 finds a club in heavy
                        // rubble (6 >= 6) but not in medium rubble (6 < 7).
                        if (hex.Objeto == tipoObjeto.EdificioPesado)
                            tiradaGarrote = 6;
                        else if (hex.Objeto == tipoObjeto.EdificioMedio)
                            tiradaGarrote = 7;

                        // Random.Next(1, 7) returns 1 to 6, so two calls added together give the 2
                        // to 12 result of two six-sided dice. Every roll in this method is built
                        // this way, or from a single call for one die.
                        int tiradaComprobarGarrote = generador.Next(1, 7)
                            + generador.Next(1, 7);

                        // If the roll fails, conGarrote and tipoGarrote keep whatever values they
                        // had before. Only the failure message is logged.
                        if (tiradaComprobarGarrote >= tiradaGarrote)
                        {
                            vectorEstados[Jugador].conGarrote = true;
                            vectorEstados[Jugador].tipoGarrote = 0;

                            EventoTextoLog.Invoke("	  >> Garrote"
                                + " listo para usar." + Environment.NewLine);
                        }
                        else
                            EventoTextoLog.Invoke("	  >> No se"
                                + " encontro un Garrote adecuado entre los"
                                + " escombros del edificio."
                                + Environment.NewLine);
                    }
                }
                else
                {
                    int jugObjAtaquePrimario =
                        vectorEstados[Jugador].AtaqueArmasTurno
                        .jugadorObjetivoPrimario;

                    // The attack declaration holds parallel arrays that all share the index i:
                    // weapons, ammunition, fired flags, target coordinates, target types, required
                    // mech and hex rolls, and double-rate flags. The loop runs to the length of
                    // vectorArmas.
                    for (int i = 0;
                        i < vectorEstados[Jugador]
                        .AtaqueArmasTurno.vectorArmas.Length; i++)
                    {
                        InfoEquipo arma = vectorEstados[Jugador]
                            .AtaqueArmasTurno.vectorArmas[i];
                        // munDisp is null when the weapon has no ammunition entry. Every place
                        // below that reads it either checks for null first or sits in a branch
                        // reached only by ammunition-using weapon types.
                        InfoEquipo munDisp = vectorEstados[Jugador]
                            .AtaqueArmasTurno.vectorMunicion[i];

                        // Weapons not marked as fired are skipped completely: no log, no heat and
                        // no ammunition spent.
                        if (vectorEstados[Jugador]
                            .AtaqueArmasTurno.vectorDisparadas[i])
                        {
                            // Logs the weapon's ToString text as the subheading for every result
                            // line of this shot.
                            EventoTextoLog.Invoke("		·" + " " +
                                arma.ToString() + " :" + Environment.NewLine);

                            // Looks for the target mech by matching the target's X to filaMapa and
                            // Y to columnaMapa, checking only operative mechs, and keeps the first
                            // match. If no operative mech stands on that hex the value stays -1,
                            // the mech roll is skipped, and the shot can still resolve as a hex
                            // attack below.
                            int jugObjDisparo = -1;
                            for (int j = 0; j < vectorEstados.Length
                                && jugObjDisparo == -1; j++)
                            {
                                if (vectorEstados[j].mechOperativo && vectorEstados[j].filaMapa
                                    == vectorEstados[Jugador]
                                    .AtaqueArmasTurno.vectorObjetivos[i].X
                                    && vectorEstados[j].columnaMapa
                                    == vectorEstados[Jugador].AtaqueArmasTurno
                                    .vectorObjetivos[i].Y) jugObjDisparo = j;
                            }

                            // Si el arma es de un sólo uso la destruimos
                            if (arma.Especial == "OS")
                                arma.Operativo = false;

                            // disparoImpactado is set only by a successful mech hit. It then
                            // decides whether the shot goes on to the hex attack, which Focal
                            // message is logged and whether heat and ammunition are counted.
                            bool disparoImpactado = false;

                            // The mech roll needs a target mech, a Mech target type and ammunition
                            // that is not Incendiario. Incendiario shots skip straight to the hex
                            // attack, whose condition lets them through on any target type.
                            if (jugObjDisparo != -1 && vectorEstados[Jugador]
                                .AtaqueArmasTurno.vectorTipoObjetivos[i]
                                == tipoObjetivo.Mech)
                                if (munDisp == null || (munDisp != null && munDisp
                                    .MunEspecial != "Incendiario"))
                                {
                                    // A fresh 2d6 is compared with the required number worked out
                                    // earlier for this weapon: a roll of 8 against a required 7
                                    // hits, and a roll of 6 misses.
                                    int tiradaImpactarMech =
                                       generador.Next(1, 7) + generador.Next(1, 7);

                                    if (tiradaImpactarMech >= vectorEstados[Jugador]
                                        .AtaqueArmasTurno
                                        .vectorTiradasImpactarMech[i])
                                    {
                                        // A Focal_OS weapon is disabled only when it locks on and
                                        // hits. The "OS" weapon above is disabled as soon as it
                                        // fires, hit or miss.
                                        disparoImpactado = true;

                                        // Si el arma es Focal la destruimos
                                        if (arma.Especial == "Focal_OS")
                                            arma.Operativo = false;

                                        // The hit log shows the roll and the required number, so
                                        // the comparison can be checked afterwards from the log.
                                        EventoTextoLog.Invoke("		" +
                                            "  ¡¡El disparo" +
                                            " impactó!! al Jugador " + jugObjDisparo
                                            + " (Tirada: "
                                            + tiradaImpactarMech
                                            + ", Tirada necesaria para impactar: "
                                            + vectorEstados[Jugador]
                                            .AtaqueArmasTurno
                                            .vectorTiradasImpactarMech[i]
                                            + ")." + Environment.NewLine);

                                        // The firing angle is worked out once per hit and reused
                                        // for every location roll and damage call of this weapon,
                                        // including all the hits of a cluster.
                                        BattleTech.anguloDisparo
                                            anguloDisp = direccionDisparo(
                                            Jugador, jugObjDisparo);

                                        // Hit effects are chosen in this order: Narc or iNarc
                                        // beacons, then an Ultra weapon firing at double rate,
                                        // then missiles or Cluster ballistic ammo, then a single
                                        // hit of arma.Pupa for every other weapon. A Narc or iNarc
                                        // hit only places a beacon and deals no damage.
                                        if (arma.Especial == "Narc"
                                            || arma.Especial == "iNarc")
                                        {
                                            // This is the location pattern used for every hit
                                            // below. A 2d6 roll is read on
                                            // calculaParteImpactoArma; if the target has cover
                                            // against this attacker (vectorCoberturas[Jugador]), a
                                            // single die read on calculaParteImpactoPunetazo
                                            // replaces both the roll and the location.
                                            int tiradaImpLoc =
                                                generador.Next(1, 7) + generador.Next(1, 7);
                                            partesMech parteImpLoc
                                                = calculaParteImpactoArma(
                                                anguloDisp, tiradaImpLoc);

                                            if (vectorEstados[jugObjDisparo]
                                                .vectorCoberturas[Jugador])
                                            {
                                                tiradaImpLoc =
                                                    generador.Next(1, 7);
                                                // After the cover reroll, tiradaImpLoc holds a
                                                // single die from 1 to 6. In the damage branches,
                                                // the critical-hit check that looks for a roll of 2
                                                // reads this value.
                                                parteImpLoc =
                                                    calculaParteImpactoPunetazo(
                                                    anguloDisp, tiradaImpLoc);
                                            }

                                            // The partesMech value is cast to int so it can index
                                            // the location column of the beacon matrix.
                                            int indiceParteImpLoc =
                                                (int)parteImpLoc;

                                            if (arma.Especial == "Narc")
                                            {
                                                // The beacon is stored in the attacker's own state,
                                                // indexed [target player, location], and the value
                                                // kept is the current Turno. The missile branch
                                                // below calls tieneNarc and tieneiNarc with the
                                                // attacker, the target and Turno.
                                                vectorEstados[Jugador]
                                                    .parteConNarcTurnoJugador
                                                    [jugObjDisparo,
                                                    indiceParteImpLoc] = Turno;
                                                EventoTextoLog.Invoke(
                                                    "		  > Radiobaliza Narc"
                                                    + " colocada en "
                                                    + parteImpLoc.ToString()
                                                    + " al Jugador "
                                                    + jugObjDisparo + "."
                                                    + Environment.NewLine);
                                            }
                                            else
                                            {
                                                // The iNarc matrix is kept apart from the Narc one.
                                                // The missile bonus below accepts either kind.
                                                vectorEstados[Jugador]
                                                    .parteConiNarcTurnoJugador
                                                    [jugObjDisparo,
                                                    indiceParteImpLoc] = Turno;
                                                EventoTextoLog.Invoke(
                                                    "		  > Radiobaliza iNarc"
                                                    + " colocada en "
                                                    + parteImpLoc.ToString()
                                                    + " al Jugador "
                                                    + jugObjDisparo + "."
                                                    + Environment.NewLine);
                                            }
                                        }
                                        else if (arma.Especial == "Ultra"
                                            && vectorEstados[Jugador]
                                            .AtaqueArmasTurno
                                            .vectorDobleCadencia[i])
                                        {
                                            // For an Ultra weapon at double rate a single 2d6
                                            // decides the shot. A 2 destroys the weapon and deals
                                            // no damage. Any other result goes to
                                            // calculaImpactosMisiles as a two-shot salvo, and the
                                            // number it returns is the count of separate hits.
                                            int tiradaImpUltra
                                                = generador.Next(1, 7)
                                                + generador.Next(1, 7);

                                            if (tiradaImpUltra == 2)
                                            {
                                                EventoTextoLog
                                                    .Invoke("		  > Arma"
                                                    + " DESTRUIDA a causa de"
                                                    + " un disparo a doble"
                                                    + " cadencia"
                                                    + Environment
                                                            .NewLine);

                                                // The destroyed weapon still passes through the heat
                                                // block below, because it is not Focal and its
                                                // double-rate flag is still set, so it adds double
                                                // heat and uses two rounds of ammunition.
                                                arma.Operativo = false;
                                            }
                                            else
                                            {
                                                int impactosMis
                                                    = calculaImpactosMisiles(2,
                                                    tiradaImpUltra);

                                                // Every hit gets its own location and full weapon
                                                // damage. The loop stops as soon as the target is no
                                                // longer operative, and any hits left over are
                                                // dropped.
                                                for (int j = 0; j < impactosMis
                                                    && vectorEstados[jugObjDisparo]
                                                    .mechOperativo; j++)
                                                {
                                                    int tiradaImpLoc =
                                                        generador.Next(1, 7)
                                                        + generador.Next(1, 7);
                                                    partesMech parteImpLoc
                                                        = calculaParteImpactoArma(
                                                        anguloDisp, tiradaImpLoc);

                                                    if (vectorEstados[jugObjDisparo]
                                                        .vectorCoberturas[Jugador])
                                                    {
                                                        tiradaImpLoc =
                                                            generador.Next(1, 7);
                                                        parteImpLoc =
                                                            calculaParteImpactoPunetazo(
                                                            anguloDisp,
                                                            tiradaImpLoc);
                                                    }

                                                    // pupaAusar is taken from arma.Pupa, so each
                                                    // double-rate hit does the full damage of one shot.
                                                    int pupaAusar = arma.Pupa;

                                                    EventoTextoLog
                                                        .Invoke("		  > Impacto"
                                                        + " " + (j + 1)
                                                        + " de la doble cadencia: "
                                                        + pupaAusar
                                                        + " Puntos de Daño en "
                                                        + parteImpLoc.ToString()
                                                        + " al Jugador "
                                                        + jugObjDisparo + "."
                                                        + Environment.NewLine);

                                                    // Ponemos los puntos de daño
                                                    // en localización
                                                    quitaPuntosLocalizacion(
                                                        jugObjDisparo, anguloDisp,
                                                        parteImpLoc, pupaAusar,
                                                        false);
                                                    // puntosPupaDirectosTurno adds up damage on the
                                                    // target across all attackers in this phase. At the
                                                    // end of the phase, 20 or more adds one to that
                                                    // mech's piloting-check modifier; two 10-point hits
                                                    // reach that mark.
                                                    vectorEstados[jugObjDisparo]
                                                        .puntosPupaDirectosTurno
                                                        += arma.Pupa;

                                                    // A critical hit is checked only when the location
                                                    // roll came out as exactly 2 and ImpactosCriticos is
                                                    // enabled in the configuration.
                                                    if (tiradaImpLoc == 2
                                                        && configJuego.ImpactosCriticos)
                                                        posibleImpactoCritico(
                                                            parteImpLoc, jugObjDisparo);

                                                    // Si el impacto fué en CAB el mech queda inconsciente
                                                    if (parteImpLoc == partesMech.CAB)
                                                        heridasMechWarrior(jugObjDisparo, 1);
                                                }
                                            }
                                        }
                                        else if (arma.TipoArma == "Misiles"
                                            || (arma.TipoArma == "Balística"
                                            && munDisp.MunEspecial == "Cluster"))
                                        {
                                            // Salvos of up to 20 rounds use one hit roll, which
                                            // Artemis IV, Narc and Focal can change. Larger salvos
                                            // roll twice and pass both rolls to the three-argument
                                            // calculaImpactosMisiles, with no bonuses applied.
                                            int impactosMis = 0;

                                            // DisparosTurno is the salvo size. The same value
                                            // picks the grouping branch further down.
                                            if (arma.DisparosTurno <= 20)
                                            {
                                                int tiradaImpactosMis =
                                                    generador.Next(1, 7)
                                                    + generador.Next(1, 7);

                                                // The Artemis bonus needs Artemis IV ammunition and
                                                // a weapon with Artemis. The else binds to the inner
                                                // if, so the message about ECM blocking it is logged
                                                // only when both of those hold and
                                                // interferenciaECMGuardian returns true for the
                                                // line-of-sight list stored for this target.
                                                if (munDisp.MunEspecial == "Artemis IV"
                                                    && arma.Artemis)
                                                    if (!interferenciaECMGuardian(Jugador,
                                                        vectorEstados[jugObjDisparo]
                                                        .filaMapa,
                                                        vectorEstados[jugObjDisparo]
                                                        .columnaMapa,
                                                        vectorEstados[Jugador]
                                                        .vectorListasHexLDV[jugObjDisparo]))
                                                    {
                                                        EventoTextoLog.Invoke("		  >>"
                                                       + " Impactos incrementados"
                                                       + " por Artemis IV."
                                                       + Environment.NewLine);

                                                        // The bonus is capped at the top of the 2d6 range: a
                                                        // roll of 11 becomes 12, and a roll of 7 becomes 9.
                                                        tiradaImpactosMis
                                                            = Math.Min(tiradaImpactosMis + 2, 12);
                                                    }
                                                    else
                                                        EventoTextoLog.Invoke("		  >>"
                                                        + " Incremento en impactos por"
                                                        + " Artemis IV interferido por"
                                                        + " Guardián ECM."
                                                        + Environment.NewLine);
                                                // The Narc bonus needs Narc ammunition and a Narc or
                                                // iNarc beacon set by this attacker on this target
                                                // and looked up with the current Turno. Because
                                                // MunEspecial holds a single value, a shot can get
                                                // the Artemis bonus or the Narc bonus but never
                                                // both.
                                                if (munDisp.MunEspecial == "Narc"
                                                    && (tieneNarc(Jugador,
                                                    jugObjDisparo, Turno)
                                                    || tieneiNarc(Jugador,
                                                    jugObjDisparo, Turno)))
                                                    if (!interferenciaECMGuardian(Jugador,
                                                        vectorEstados[jugObjDisparo]
                                                        .filaMapa,
                                                        vectorEstados[jugObjDisparo]
                                                        .columnaMapa,
                                                        vectorEstados[Jugador]
                                                        .vectorListasHexLDV[jugObjDisparo]))
                                                    {
                                                        EventoTextoLog.Invoke("		  >>"
                                                        + " Impactos incrementados por"
                                                        + " Narc."
                                                        + Environment.NewLine);

                                                        // Same +2 with a cap of 12 as the Artemis bonus,
                                                        // checked against the same stored line of sight for
                                                        // ECM.
                                                        tiradaImpactosMis
                                                            = Math.Min(tiradaImpactosMis + 2, 12);
                                                    }
                                                    else
                                                        EventoTextoLog.Invoke("		  >>"
                                                        + " Incremento en impactos por"
                                                        + " Narc interferido por"
                                                        + " Guardián ECM."
                                                        + Environment.NewLine);
                                                // A Focal weapon forces the hit roll to 12, the
                                                // highest value, and replaces any bonus added above.
                                                if (arma.Especial == "Focal"
                                                    || arma.Especial == "Focal_OS")
                                                    tiradaImpactosMis = 12;

                                                // The returned number is the count of rounds that
                                                // hit, and the grouping branches below split it into
                                                // locations.
                                                impactosMis
                                                    = calculaImpactosMisiles(
                                                    arma.DisparosTurno,
                                                    tiradaImpactosMis);
                                            }
                                            else
                                            {
                                                // Two independent 2d6 rolls for salvos over 20
                                                // rounds. Artemis, Narc and Focal are not checked on
                                                // this path.
                                                int tiradaImpactosMisPrim =
                                                    generador.Next(1, 7)
                                                    + generador.Next(1, 7);
                                                int tiradaImpactosMisSec =
                                                    generador.Next(1, 7)
                                                    + generador.Next(1, 7);

                                                impactosMis
                                                    = calculaImpactosMisiles(
                                                    arma.DisparosTurno,
                                                    tiradaImpactosMisPrim,
                                                    tiradaImpactosMisSec);
                                            }

                                            // Embalado (CLUSTER)
                                            // Balística MUY antigua
                                            if (munDisp.MunEspecial == "Cluster")
                                            {
                                                // Cluster rounds land in groups of up to five, and
                                                // each group does one point per round, whatever
                                                // arma.Pupa is. For example, 12 hits give groups at
                                                // j = 0, 5 and 10 of 5, 5 and 2 points. The loop
                                                // stops early if the target stops being operative.
                                                for (int j = 0; j < impactosMis
                                                    && vectorEstados[jugObjDisparo]
                                                    .mechOperativo; j += 5)
                                                {
                                                    int tiradaImpLoc =
                                                        generador.Next(1, 7)
                                                        + generador.Next(1, 7);
                                                    partesMech parteImpLoc
                                                        = calculaParteImpactoArma(
                                                        anguloDisp, tiradaImpLoc);

                                                    if (vectorEstados[jugObjDisparo]
                                                        .vectorCoberturas[Jugador])
                                                    {
                                                        tiradaImpLoc =
                                                            generador.Next(1, 7);
                                                        parteImpLoc =
                                                            calculaParteImpactoPunetazo(
                                                            anguloDisp,
                                                            tiradaImpLoc);
                                                    }

                                                    // The group size is 5, or whatever is left when
                                                    // fewer than 5 remain: with 12 hits and j = 10, that
                                                    // is 12 - 10 = 2.
                                                    int numSubMun = 0;

                                                    if (impactosMis - j >= 5)
                                                        numSubMun = 5;
                                                    else
                                                        numSubMun
                                                        = impactosMis - j;

                                                    // For Cluster rounds the damage equals the number of
                                                    // rounds in the group.
                                                    int pupa = numSubMun;

                                                    // Only the wording of the log changes between one
                                                    // round and several.
                                                    if (numSubMun > 1)
                                                    {
                                                        EventoTextoLog
                                                            .Invoke("		  > Grupo"
                                                            + " de " + numSubMun
                                                            + " submuniciones: "
                                                            + pupa
                                                            + " Puntos de Daño en "
                                                            + parteImpLoc.ToString()
                                                            + " al Jugador "
                                                            + jugObjDisparo + "."
                                                            + Environment.NewLine);
                                                    }
                                                    else
                                                    {
                                                        EventoTextoLog
                                                            .Invoke("		  > Grupo"
                                                            + " de 1 submunición: "
                                                            + pupa + " Punto de Daño en "
                                                            + parteImpLoc.ToString()
                                                            + " al Jugador "
                                                            + jugObjDisparo + "."
                                                            + Environment.NewLine);
                                                    }

                                                    // Ponemos los puntos de daño
                                                    // en localización
                                                    quitaPuntosLocalizacion(
                                                        jugObjDisparo, anguloDisp,
                                                        parteImpLoc, pupa,
                                                        false);
                                                    // Adds the group's damage to the target's total for
                                                    // this phase, which feeds the 20-point piloting
                                                    // modifier at the end.
                                                    vectorEstados[jugObjDisparo]
                                                        .puntosPupaDirectosTurno
                                                        += pupa;

                                                    if (tiradaImpLoc == 2
                                                        && configJuego.ImpactosCriticos)
                                                        posibleImpactoCritico(
                                                            parteImpLoc, jugObjDisparo);

                                                    // Si el impacto fué en CAB el mech queda inconsciente
                                                    if (parteImpLoc == partesMech.CAB)
                                                        heridasMechWarrior(jugObjDisparo, 1);
                                                }
                                            }
                                            else if (arma.DisparosTurno == 2
                                                || arma.DisparosTurno == 4
                                                || arma.DisparosTurno == 6)
                                                if (munDisp.MunEspecial == "Inferno")
                                                {
                                                    // With Inferno ammunition in a salvo of 2, 4 or 6
                                                    // rounds, the hits set the target on fire instead of
                                                    // dealing damage. turnosArdiendo is replaced, not
                                                    // added to, and becomes three turns per hit, so 3
                                                    // hits give 9 turns.
                                                    vectorEstados[jugObjDisparo]
                                                        .mechArdiendo = true;
                                                    vectorEstados[jugObjDisparo]
                                                        .turnosArdiendo = 3 * impactosMis;

                                                    EventoTextoLog.Invoke("		  >"
                                                        + " Mech del Jugador "
                                                        + jugObjDisparo.ToString()
                                                        + " INCENDIADO "
                                                        + vectorEstados[jugObjDisparo]
                                                        .turnosArdiendo.ToString()
                                                        + " turnos."
                                                        + Environment
                                                        .NewLine);
                                                }
                                                else
                                                {
                                                    // Embalado (NO CLUSTER)
                                                    for (int j = 0; j < impactosMis
                                                        && vectorEstados[jugObjDisparo]
                                                        .mechOperativo; j++)
                                                    {
                                                        // Salvos of 2, 4 or 6 rounds without Inferno resolve
                                                        // every round separately, each with its own location
                                                        // roll and arma.Pupa damage.
                                                        int tiradaImpLoc =
                                                            generador.Next(1, 7)
                                                            + generador.Next(1, 7);
                                                        partesMech parteImpLoc
                                                            = calculaParteImpactoArma(
                                                            anguloDisp, tiradaImpLoc);

                                                        if (vectorEstados[jugObjDisparo]
                                                            .vectorCoberturas[Jugador])
                                                        {
                                                            tiradaImpLoc =
                                                                generador.Next(1, 7);
                                                            parteImpLoc =
                                                                calculaParteImpactoPunetazo(
                                                                anguloDisp,
                                                                tiradaImpLoc);
                                                        }

                                                        // Each round does the weapon's full per-round
                                                        // damage.
                                                        int pupa = arma.Pupa;

                                                        EventoTextoLog
                                                            .Invoke("		  > Grupo"
                                                            + " de 1 misil: " + pupa
                                                            + " Puntos de Daño en "
                                                            + parteImpLoc.ToString()
                                                            + " al Jugador "
                                                            + jugObjDisparo + "."
                                                            + Environment.NewLine);

                                                        // Ponemos los puntos de daño
                                                        // en localización
                                                        quitaPuntosLocalizacion(
                                                            jugObjDisparo, anguloDisp,
                                                            parteImpLoc, pupa,
                                                            false);
                                                        // Each round adds to the phase damage total
                                                        // separately, so many small hits can still reach the
                                                        // 20-point mark.
                                                        vectorEstados[jugObjDisparo]
                                                            .puntosPupaDirectosTurno
                                                            += pupa;

                                                        if (tiradaImpLoc == 2
                                                            && configJuego.ImpactosCriticos)
                                                            posibleImpactoCritico(
                                                                parteImpLoc, jugObjDisparo);

                                                        // Si el impacto fué en CAB el mech queda inconsciente
                                                        if (parteImpLoc == partesMech.CAB)
                                                            heridasMechWarrior(jugObjDisparo, 1);
                                                    }
                                                }
                                            else
                                            {
                                                // Every other salvo size groups hits in fives, and
                                                // each group does arma.Pupa times the number of
                                                // rounds in it. Twelve hits at Pupa 2 give groups of
                                                // 10, 10 and 4 points.
                                                for (int j = 0; j < impactosMis
                                                    && vectorEstados[jugObjDisparo]
                                                    .mechOperativo; j += 5)
                                                {
                                                    int tiradaImpLoc =
                                                        generador.Next(1, 7)
                                                        + generador.Next(1, 7);
                                                    partesMech parteImpLoc
                                                        = calculaParteImpactoArma(
                                                        anguloDisp, tiradaImpLoc);

                                                    if (vectorEstados[jugObjDisparo]
                                                        .vectorCoberturas[Jugador])
                                                    {
                                                        tiradaImpLoc =
                                                            generador.Next(1, 7);
                                                        parteImpLoc =
                                                            calculaParteImpactoPunetazo(
                                                            anguloDisp,
                                                            tiradaImpLoc);
                                                    }

                                                    // Same remainder rule as the Cluster groups: five
                                                    // rounds per group, or whatever is left.
                                                    int numMis = 0;

                                                    if (impactosMis - j >= 5)
                                                        numMis = 5;
                                                    else
                                                        numMis = impactosMis - j;

                                                    // Damage scales with the group size, unlike Cluster
                                                    // groups, which ignore arma.Pupa.
                                                    int pupa = arma.Pupa * numMis;

                                                    if (numMis > 1)
                                                    {
                                                        EventoTextoLog
                                                            .Invoke("		  > Grupo"
                                                            + " de " + numMis
                                                            + " misiles: "
                                                            + pupa
                                                            + " Puntos de Daño"
                                                            + " en "
                                                            + parteImpLoc.ToString()
                                                            + " al Jugador "
                                                            + jugObjDisparo + "."
                                                            + Environment.NewLine);
                                                    }
                                                    else
                                                    {
                                                        EventoTextoLog
                                                            .Invoke("		  > Grupo"
                                                            + " de 1 misil: "
                                                            + pupa + " Puntos de"
                                                            + " Daño en "
                                                            + parteImpLoc.ToString()
                                                            + " al Jugador "
                                                            + jugObjDisparo + "."
                                                            + Environment.NewLine);
                                                    }

                                                    // Ponemos los puntos de daño
                                                    // en localización
                                                    quitaPuntosLocalizacion(
                                                        jugObjDisparo, anguloDisp,
                                                        parteImpLoc, pupa,
                                                        false);
                                                    // Adds the group's damage to the target's phase
                                                    // total.
                                                    vectorEstados[jugObjDisparo]
                                                        .puntosPupaDirectosTurno
                                                        += pupa;

                                                    if (tiradaImpLoc == 2
                                                        && configJuego.ImpactosCriticos)
                                                        posibleImpactoCritico(
                                                            parteImpLoc,
                                                            jugObjDisparo);

                                                    // Si el impacto fué en CAB el mech queda inconsciente
                                                    if (parteImpLoc == partesMech.CAB)
                                                        heridasMechWarrior(jugObjDisparo, 1);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Any other weapon lands one hit with one location
                                            // roll and arma.Pupa damage.
                                            int tiradaImpLoc =
                                                generador.Next(1, 7)
                                                + generador.Next(1, 7);
                                            partesMech parteImpLoc
                                                = calculaParteImpactoArma(
                                                anguloDisp, tiradaImpLoc);

                                            if (vectorEstados[jugObjDisparo]
                                                .vectorCoberturas[Jugador])
                                            {
                                                tiradaImpLoc =
                                                    generador.Next(1, 7);
                                                parteImpLoc =
                                                    calculaParteImpactoPunetazo(
                                                    anguloDisp,
                                                    tiradaImpLoc);
                                            }

                                            // The weapon's damage is applied once, with no
                                            // grouping.
                                            int pupaArma = arma.Pupa;

                                            EventoTextoLog
                                                .Invoke("		  > "
                                                + pupaArma + " Puntos de Daño en "
                                                + parteImpLoc.ToString()
                                                + " al Jugador "
                                                + jugObjDisparo + "."
                                                + Environment.NewLine);

                                            // Ponemos los puntos de daño
                                            // en localización
                                            quitaPuntosLocalizacion(
                                                jugObjDisparo, anguloDisp,
                                                parteImpLoc, pupaArma,
                                                false);
                                            // Adds to the total read by the piloting-check
                                            // modifier at the end of the phase.
                                            vectorEstados[jugObjDisparo]
                                                .puntosPupaDirectosTurno
                                                += pupaArma;

                                            if (tiradaImpLoc == 2
                                                && configJuego.ImpactosCriticos)
                                                posibleImpactoCritico(
                                                    parteImpLoc, jugObjDisparo);

                                            // Si el impacto fué en CAB el mech queda inconsciente
                                            if (parteImpLoc == partesMech.CAB)
                                                heridasMechWarrior(jugObjDisparo, 1);
                                        }
                                    }
                                    else if (arma.Especial != "Focal"
                                        && arma.Especial != "Focal_OS")
                                    {
                                        // A miss by a non-Focal weapon is logged here, and the
                                        // hex-attack condition below then sends the same shot to
                                        // the target hex.
                                        EventoTextoLog.Invoke("		  El disparo"
                                            + " no impactó al Jugador "
                                            + jugObjDisparo + " (Tirada: "
                                            + tiradaImpactarMech
                                            + ", Tirada necesaria para impactar: "
                                            + vectorEstados[Jugador]
                                            .AtaqueArmasTurno
                                            .vectorTiradasImpactarMech[i]
                                            + ")." + Environment.NewLine);
                                    }
                                    else
                                    {
                                        // A Focal weapon that fails to lock gets its own message,
                                        // is kept out of the hex attack, and is not charged heat
                                        // or ammunition further down.
                                        EventoTextoLog.Invoke("		  El dispositivo"
                                            + " de apuntado focal no ha podido fijar al"
                                            + " jugador " + jugObjDisparo + " (Tirada: "
                                            + tiradaImpactarMech
                                            + ", Tirada necesaria para fijarlo: "
                                            + vectorEstados[Jugador]
                                            .AtaqueArmasTurno
                                            .vectorTiradasImpactarMech[i]
                                            + ")." + Environment.NewLine);
                                    }
                                }

                            // && binds tighter than ||, so this branch runs for a non-Focal shot
                            // at a Mech target that did not hit (including when no operative mech
                            // stood there), for any Hexagono target, and for any Incendiario or
                            // Inferno ammunition even after a mech hit.
                            if (!disparoImpactado && vectorEstados[Jugador]
                                .AtaqueArmasTurno.vectorTipoObjetivos[i] == tipoObjetivo.Mech
                                && arma.Especial != "Focal" && arma.Especial != "Focal_OS"
                                || (vectorEstados[Jugador]
                                .AtaqueArmasTurno.vectorTipoObjetivos[i]
                                == tipoObjetivo.Hexagono
                                || (munDisp != null && (munDisp
                                .MunEspecial == "Incendiario"
                                || munDisp.MunEspecial == "Inferno"))))
                            {
                                // Disparo a un hexágono
                                int filaObj = vectorEstados[Jugador]
                                    .AtaqueArmasTurno.vectorObjetivos[i].X;
                                // The target coordinates follow the same convention as the mech
                                // search: X is the row and Y is the column.
                                int columnaObj = vectorEstados[Jugador]
                                    .AtaqueArmasTurno.vectorObjetivos[i].Y;

                                // The hex attack makes its own 2d6 roll against a separate
                                // required number, vectorTiradasImpactarHexagono[i].
                                int tiradaImpactarHex =
                                    generador.Next(1, 7) + generador.Next(1, 7);

                                // Builds the hex label from the one-based column and then the
                                // one-based row, each padded to two digits. Row 4 and column 11
                                // give "12" followed by "05", so "1205".
                                string infoHex = "";

                                // A zero-based value below 9 becomes a single digit once one is
                                // added, so a leading 0 keeps the label at four characters.
                                if (columnaObj < 9)
                                    infoHex
                                        += System.Convert.ToString(0);

                                infoHex += System.Convert
                                    .ToString(columnaObj + 1);

                                if (filaObj < 9) infoHex
                                        += System.Convert.ToString(0);

                                infoHex
                                    += System.Convert.ToString(filaObj + 1);

                                // The hex distance from the attacker to the target decides the
                                // adjacency rule in the next check.
                                int distHex = Mapa
                                    .distanciaHexagonos(vectorEstados[Jugador]
                                    .filaMapa, vectorEstados[Jugador]
                                    .columnaMapa, filaObj, columnaObj);

                                // An adjacent hex is always hit, whatever the roll. Any other hex
                                // needs the roll to reach the required number: 9 against 8 hits,
                                // and 7 against 8 misses.
                                if ((tiradaImpactarHex >= vectorEstados[Jugador]
                                    .AtaqueArmasTurno
                                    .vectorTiradasImpactarHexagono[i]) || distHex == 1)
                                {
                                    // The log says why the shot hit, either adjacency or the roll,
                                    // so the two cases can be told apart afterwards.
                                    if (distHex == 1)
                                        EventoTextoLog.Invoke("		  ¡"
                                       + "¡El disparo impactó!! al hexágono "
                                       + infoHex
                                       + " (Hexágono adyacente)." + Environment.NewLine);
                                    else
                                        EventoTextoLog.Invoke("		  ¡"
                                     + "¡El disparo impactó!! al hexágono "
                                     + infoHex + " (Tirada: " + tiradaImpactarHex
                                     + ", Tirada necesaria para impactar: "
                                     + vectorEstados[Jugador]
                                     .AtaqueArmasTurno
                                     .vectorTiradasImpactarHexagono[i]
                                     + ")." + Environment.NewLine);

                                    // Si el arma es Focal la destruimos
                                    if (arma.Especial == "Focal_OS")
                                        arma.Operativo = false;

                                    // Si el arma es Incendiaria tenemos
                                    // más probabilidades de incendiar
                                    if (munDisp != null && (munDisp
                                        .MunEspecial == "Incendiario"
                                        || munDisp.MunEspecial == "Inferno"))
                                    {
                                        // Incendiario and Inferno ammunition only tries to start a
                                        // fire, and only when Incendios is enabled. It never
                                        // damages the woods or building on the hex.
                                        if (configJuego.Incendios)
                                            posibleIncendio(filaObj, columnaObj,
                                                arma, munDisp);
                                    }
                                    else if ((mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .edificioDerrumbado == false
                                        && (mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.EdificioLigero
                                        || mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.EdificioMedio
                                        || mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.EdificioPesado
                                        || mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.EdificioReforzado
                                        || mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.Bunker))
                                        || mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.BosqueLigero
                                        || mapaJuego
                                        .MapaHex[filaObj, columnaObj]
                                        .Objeto == tipoObjeto.BosqueDenso)
                                    {
                                        // Damage against terrain starts as one shot's arma.Pupa.
                                        // Missile and Cluster weapons then scale it by the number
                                        // of rounds that hit.
                                        int pupa = arma.Pupa;

                                        if (arma.TipoArma == "Misiles" || (arma
                                            .TipoArma == "Balística" && munDisp
                                            .MunEspecial == "Cluster"))
                                        {
                                            // At distance 1 every round in the salvo counts as a
                                            // hit. A 10-round Cluster salvo does 10 points, and a
                                            // 10-round missile salvo at Pupa 2 does 20.
                                            if (distHex == 1)
                                            {
                                                if (arma.TipoArma == "Balística"
                                                    && munDisp.MunEspecial == "Cluster")
                                                    pupa = arma.DisparosTurno;
                                                else
                                                    pupa *= arma.DisparosTurno;
                                            }
                                            else
                                            {
                                                // At longer range the hit count is rolled the same
                                                // way as against a mech, except that no Narc bonus
                                                // is checked and the Artemis bonus uses a line of
                                                // sight worked out fresh for the hex.
                                                int impactosMis = 0;

                                                if (arma.DisparosTurno <= 20)
                                                {
                                                    int tiradaImpactosMis =
                                                        generador.Next(1, 7)
                                                        + generador.Next(1, 7);

                                                    if (munDisp.MunEspecial == "Artemis IV"
                                                        && arma.Artemis)
                                                    {
                                                        // The attacker's height for the line of sight is the
                                                        // hex level plus one, minus one in a river hex
                                                        // without a road, and minus one more if the mech is
                                                        // on the ground. A level-2 river hex gives 2 for a
                                                        // standing mech and 1 for a fallen one.
                                                        EstadoMech estMechJug
                                                            = vectorEstados[Jugador];
                                                        int nivelMechJug
                                                            = mapaJuego
                                                            .MapaHex[estMechJug
                                                            .filaMapa,
                                                            estMechJug.columnaMapa]
                                                            .Nivel + 1;

                                                        // The road check comes first, so a road in a river
                                                        // hex keeps the full height.
                                                        if (!mapaJuego
                                                            .MapaHex[estMechJug
                                                            .filaMapa,
                                                            estMechJug.columnaMapa]
                                                            .ConCarretera
                                                            && mapaJuego
                                                            .MapaHex[estMechJug
                                                            .filaMapa,
                                                            estMechJug.columnaMapa]
                                                            .ConRio)
                                                            nivelMechJug--;

                                                        // A mech on the ground lowers the point the line of
                                                        // sight is traced from.
                                                        if (estMechJug.enSuelo)
                                                            nivelMechJug--;

                                                        // The line of sight runs from the attacker's
                                                        // position and height to the target hex at that
                                                        // hex's own level. The list is used only for the ECM
                                                        // check that follows.
                                                        ArrayList
                                                            listaHexLDVArtemis
                                                            = mapaJuego
                                                            .HexagonosLdV(
                                                            estMechJug.filaMapa,
                                                            estMechJug.columnaMapa,
                                                            nivelMechJug, filaObj,
                                                            columnaObj, 
                                                            mapaJuego
                                                            .MapaHex[filaObj,
                                                            columnaObj]
                                                            .Nivel);

                                                        // A blocked Artemis bonus against a hex is not
                                                        // logged, unlike the mech case. The shot simply
                                                        // keeps the unmodified roll.
                                                        if (!interferenciaECMGuardian(Jugador,
                                                            filaObj, columnaObj,
                                                            listaHexLDVArtemis))
                                                            tiradaImpactosMis
                                                                = Math.Min(tiradaImpactosMis + 2, 12);
                                                    }

                                                    // Focal again forces the highest roll, replacing any
                                                    // Artemis bonus.
                                                    if (arma.Especial == "Focal"
                                                        || arma.Especial == "Focal_OS")
                                                        tiradaImpactosMis = 12;

                                                    impactosMis
                                                        = calculaImpactosMisiles(
                                                        arma.DisparosTurno,
                                                        tiradaImpactosMis);
                                                }
                                                else
                                                {
                                                    // Large salvos roll twice with no bonuses, as in the
                                                    // mech branch.
                                                    int tiradaImpactosMisPrim =
                                                        generador.Next(1, 7)
                                                        + generador.Next(1, 7);
                                                    int tiradaImpactosMisSec =
                                                        generador.Next(1, 7)
                                                        + generador.Next(1, 7);

                                                    impactosMis
                                                        = calculaImpactosMisiles(
                                                        arma.DisparosTurno,
                                                        tiradaImpactosMisPrim,
                                                        tiradaImpactosMisSec);
                                                }

                                                // Cluster damage is one point per round that hits.
                                                // Missile damage is arma.Pupa times the rounds that
                                                // hit, so 7 hits at Pupa 1 give 7 points.
                                                if (arma.TipoArma == "Balística"
                                                    && munDisp.MunEspecial == "Cluster")
                                                    pupa = impactosMis;
                                                else
                                                    pupa *= impactosMis;
                                            }
                                        }

                                        // Si hemos disparado a un hexágono forestal atacamos al bosque
                                        if (mapaJuego.MapaHex[filaObj, columnaObj]
                                            .Objeto == tipoObjeto.BosqueLigero
                                            || mapaJuego.MapaHex[filaObj, columnaObj]
                                            .Objeto == tipoObjeto.BosqueDenso)
                                        {
                                            // Woods take damage only from shots aimed at the hex
                                            // itself. A mech miss that lands here can only start a
                                            // fire, through the separate roll below.
                                            if (vectorEstados[Jugador]
                                                .AtaqueArmasTurno.vectorTipoObjetivos[i]
                                                == tipoObjetivo.Hexagono)
                                            {
                                                // Harming woods is optional and switched by the
                                                // DevastarBosques configuration flag.
                                                if (configJuego.DevastarBosques)
                                                {
                                                    // First roll: the woods take damage only on 6 or
                                                    // more.
                                                    int tiradaImpBosque
                                                        = generador.Next(1, 7)
                                                        + generador.Next(1, 7);

                                                    // Anything above 5, so 6 to 12, counts as damaging
                                                    // the woods, and only then is the damage logged.
                                                    if (tiradaImpBosque > 5)
                                                    {
                                                        EventoTextoLog.Invoke(
                                                            "		  > " + pupa
                                                            + " Puntos de Daño en el"
                                                            + " bosque del hexágono "
                                                            + infoHex + "."
                                                            + Environment.NewLine);

                                                        // Second roll: the woods are devastated when 2d6 is
                                                        // at or below the damage. 8 points devastate on a 7,
                                                        // and 12 or more points always do.
                                                        int tiradaDev
                                                            = generador.Next(1, 7)
                                                            + generador.Next(1, 7);

                                                        // Devastation lowers the woods one step at a time:
                                                        // dense becomes light and light becomes rubble, so
                                                        // dense woods need two devastations to clear.
                                                        if (tiradaDev <= pupa)
                                                        {
                                                            if
                            (mapaJuego.MapaHex[filaObj, columnaObj].Objeto
                            == tipoObjeto.BosqueDenso)
                                mapaJuego.MapaHex[filaObj, columnaObj].Objeto
                                = tipoObjeto.BosqueLigero;
                            else if (mapaJuego.MapaHex[filaObj, columnaObj]
                                .Objeto == tipoObjeto.BosqueLigero)
                                mapaJuego.MapaHex[filaObj, columnaObj].Objeto
                                = tipoObjeto.Escombros;

                            // Logs the devastation once the terrain type has been lowered.
                            EventoTextoLog.Invoke("		  >>> Bosque del"
                                + " hexágono " + infoHex
                                + " devastado." + Environment.NewLine);

                            EventoHexagonoModificado
                                .Invoke(filaObj, columnaObj);
                            // The hex is marked modified before it is repainted, as in the club
                            // pick-up.
                            EventoPintarHexagono
                                .Invoke(filaObj, columnaObj);
                                                        }
                                                    }
                                                }

                                                // Sólo se puede producir incendios
                                                // si no hay ya uno
                                                if (mapaJuego
                                                    .MapaHex[filaObj, columnaObj]
                                                    .ConFuego == false)
                                                    if (configJuego.Incendios)
                                                        posibleIncendio(filaObj,
                                                            columnaObj, arma, munDisp);
                                            }
                                            else if (mapaJuego
                                                .MapaHex[filaObj, columnaObj]
                                                .ConFuego == false)
                                            {
                                                // Sólo se puede producir incendios
                                                // si no hay ya uno
                                                if (configJuego.Incendios)
                                                {
                                                    // A mech shot that misses into woods starts a fire
                                                    // attempt only on 2d6 of 3 or less, which is 3 of
                                                    // the 36 results, and only when the hex is not
                                                    // already burning.
                                                    int tiradaIncendioBosque
                                                        = generador .Next(1, 7)
                                                        + generador.Next(1, 7);

                                                    // Si lo ha incendiado propagamos posible incendio
                                                    if (tiradaIncendioBosque <= 3)
                                                        posibleIncendio(filaObj,
                                                            columnaObj, arma,
                                                            munDisp);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // The building damage is logged even when
                                            // DerrumbarEdificios is off, in which case the
                                            // building keeps its structure points.
                                            EventoTextoLog
                                                .Invoke("		  > " + pupa
                                                + " Puntos de Daño en el edificio"
                                                + " del hexágono " + infoHex + "."
                                                + Environment.NewLine);

                                            // With collapses enabled, the damage comes straight
                                            // off the building's FCEdificio.
                                            if (configJuego.DerrumbarEdificios)
                                            {
                                                // The subtraction can drop below zero; the check
                                                // that follows deals with that.
                                                mapaJuego
                                                    .MapaHex[filaObj, columnaObj]
                                                    .FCEdificio -= pupa;

                                                // At zero or below, FCEdificio is set to exactly 0
                                                // before derrumbarEdificio is called. A building
                                                // with 15 points hit for 20 ends at 0 and collapses.
                                                if (mapaJuego
                                                    .MapaHex[filaObj, columnaObj]
                                                    .FCEdificio <= 0)
                                                {
                                                    mapaJuego
                                                        .MapaHex[filaObj, columnaObj]
                                                        .FCEdificio = 0;

                                                    // Destruimos el edificio
                                                    derrumbarEdificio(filaObj,
                                                        columnaObj);
                                                }
                                                else
                                                {
                                                    // A damaged building that is still standing only
                                                    // raises the modified event; it is not repainted
                                                    // here.
                                                    EventoHexagonoModificado
                                                        .Invoke(filaObj, columnaObj);
                                                }
                                            }

                                            // Solo si hemos disparado a un hexágono
                                            if (vectorEstados[Jugador]
                                                .AtaqueArmasTurno.vectorTipoObjetivos[i]
                                                == tipoObjetivo.Hexagono
                                                && mapaJuego
                                                .MapaHex[filaObj, columnaObj]
                                                .ConFuego == false)
                                                // Sólo se puede producir incendios
                                                // si no hay ya uno
                                                if (configJuego.Incendios)
                                                    posibleIncendio(filaObj,
                                                        columnaObj, arma, munDisp);
                                        }
                                    }
                                }
                                else
                                {
                                    // The hex miss log shows the roll and the required number in
                                    // the same format as the mech miss log.
                                    EventoTextoLog.Invoke("		  El disparo"
                                       + " no impactó en el hexágono " + infoHex
                                       + " (Tirada: " + tiradaImpactarHex
                                       + ", Tirada necesaria para impactar: "
                                       + vectorEstados[Jugador]
                                       .AtaqueArmasTurno
                                       .vectorTiradasImpactarHexagono[i]
                                       + ")." + Environment.NewLine);
                                }
                            }
                            // Si no hemos fijado a nadie con un arma Focal
                            // el arma no se ha disparado
                            else if (!disparoImpactado && vectorEstados[Jugador]
                                .AtaqueArmasTurno.vectorTipoObjetivos[i] == tipoObjetivo.Mech
                                && (arma.Especial == "Focal" || arma.Especial == "Focal_OS"))
                                EventoTextoLog.Invoke("		  " +
                                    "Al ser un arma Focal y no haberse" +
                                    " fijado el objetivo, el arma no" +
                                    " se ha disparado." + Environment.NewLine);

                            else if (vectorEstados[Jugador]
                                .AtaqueArmasTurno.vectorTipoObjetivos[i] != tipoObjetivo.Mech
                                && vectorEstados[Jugador]
                                .AtaqueArmasTurno.vectorTipoObjetivos[i] != tipoObjetivo.Hexagono)
                                EventoTextoLog.Invoke("		  " +
                                    "Disparada sin objetivo."
                                    + Environment.NewLine);

                            // En caso de que se haya disparado o que el arma
                            // no sea Focal aumentamos el calor
                            if ((arma.Especial == "Focal" || arma.Especial == "Focal_OS")
                                && disparoImpactado != false
                                || (arma.Especial != "Focal" && arma.Especial != "Focal_OS"))
                            {
                                // Heat and ammunition are counted for every non-Focal weapon, and
                                // for a Focal weapon only when disparoImpactado is true. A Focal
                                // shot at a hex leaves that flag false, so it adds nothing. An
                                // Ultra weapon at double rate adds twice its heat.
                                if (arma.Especial == "Ultra"
                                    && vectorEstados[Jugador]
                                    .AtaqueArmasTurno.vectorDobleCadencia[i])
                                    vectorEstados[Jugador].calorArmas
                                        += (2 * arma.Calor);
                                else
                                    vectorEstados[Jugador].calorArmas
                                        += arma.Calor;

                                // Si el arma gasta munición restamos una

                                if (munDisp != null && (arma.Especial == "Ultra"
                                    && vectorEstados[Jugador]
                                    .AtaqueArmasTurno.vectorDobleCadencia[i]))
                                    munDisp.Cantidad -= 2;
                                else if (munDisp != null)
                                    munDisp.Cantidad--;
                            }
                        }
                    }
                }

                // calorArmas is added to here and not reset by this method, so the logged figure
                // includes whatever value it held before this phase.
                EventoTextoLog.Invoke("		  ## Calor generado por"
                    + " el ataque con armas: "
                    + vectorEstados[Jugador].calorArmas + "."
                    + Environment.NewLine);
            }

            // Llamada recursiva
            if (indiceJugador < numJugadores - 1)
            {
                // Moves to the next turn position before the recursive call; the call that handles
                // the last position runs the end-of-phase block instead.
                indiceJugador++;
                // Llamada recursiva
                resolverAtaqueArmasJugador();
            }
            else
            {
                // Only players with ultimoTurno different from -1 get the state and life events.
                // vectorEstados[i] is passed by ref, so the handlers work on the stored entry.
                for (int i = 0; i < numJugadores; i++)
                    if (vectorEstados[i].ultimoTurno != -1)
                    {
                        EventoEstadoMechModificado.Invoke(i, ref vectorEstados[i]);
                        EventoVidaMechModificada.Invoke(i, ref vectorEstados[i]);
                    }

                // With one or no operative players the game ends here, and no piloting checks or
                // next phase follow.
                if (jugadoresOperativos <= 1) terminarJuego();
                else
                {
                    // Comprobamos cual es el número de chequeos
                    // de pilotaje a realizar para cada Jugador
                    if (configJuego.ChequeosPilotaje)
                        for (int i = 0; i < numJugadores; i++)
                            if (vectorEstados[i].mechOperativo
                                && !vectorEstados[i].enSuelo)
                            {
                                // Piloting checks run only for operative mechs that are standing.
                                // The modifier starts at modChequeosGeneral and goes up by one
                                // when the mech took 20 or more direct damage this phase and
                                // ChequeosPupa is enabled.
                                int modChequeos =
                                    vectorEstados[i].modChequeosGeneral;

                                if (vectorEstados[i].puntosPupaDirectosTurno >= 20
                                    && configJuego.ChequeosPupa)
                                    modChequeos++;

                                // numChequeosAtaqueArmas sets how many checks are made, all with
                                // the same modifier: a base of 1 plus the damage bonus with two
                                // checks means two calls with modifier 2.
                                for (int k = 0;
                                    k < vectorEstados[i].numChequeosAtaqueArmas;
                                    k++)
                                {
                                    // Each check uses the mech's current map position as the place
                                    // where it is made.
                                    chequeoDePilotaje(i, modChequeos,
                                        vectorEstados[i].filaMapa,
                                        vectorEstados[i].columnaMapa);
                                }
                            }

                    // Refreshes every player's form, then the code after it sets indiceJugador
                    // back to 0 for the next phase, repaints all mechs, and chooses the next
                    // phase: physical attacks if allowed, otherwise the heat phase if enabled,
                    // otherwise the end of the turn.
                    for (int i = 0; i < numJugadores; i++)
                        EventoActualizarFormulario.Invoke(i,
                            ref vectorEstados[i]);

                    // Volvemos a comenzar con el primer jugador
                    indiceJugador = 0;

                    // Actualizamos los mechs en el mapa
                    // del primer al último
                    pintarMechsMapa();

                    // Si es necesario pasamos a la fase de ataque físico,
                    // calor, o a la final del turno
                    if (configJuego.AtaquesFisicosPermitidos)
                        faseAtaqueFisicoJugador();
                    else if (configJuego.FaseCalor)
                        faseCalorJugador();
                    else
                        faseFinalTurnoJugador();
                }
            }
        }
    }
}
