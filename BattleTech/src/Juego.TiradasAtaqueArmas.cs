using System.IO;                // Para los StreamReader y StreamWriter
using System.Data;              // Para los datasets, dataset table...
using System.Windows.Forms;
using BattleTech;


namespace BattleTech
{
    public partial class Juego
    {
        /// <summary>
        /// Returns only the modifiers for firing at a mech. The caller adds the base roll. A larger
        /// result means a harder shot.
        /// </summary>
        private int calculaTiradaImpactarArmaMech(int jugadorActual, InfoEquipo arma, InfoEquipo municion, int jugadorObjetivo, int jugadorObjetivoPrimario)
        {
            // The starting value is the attacker's per-location weapon modifier, indexed by the
            // firing weapon's location.
            int Result = vectorEstados[jugadorActual].vectorModAtaqueArmas[arma.Loc];
            if (municion != null)
            {
                Result += municion.ModDisparo;
                // The -1 needs all three: Narc ammo, an iNarc link on this target this turn, and
                // no ECM interference along the attacker's line-of-sight hexes to it.
                if (municion.MunEspecial == "Narc")
                    if (tieneiNarc(jugadorActual, jugadorObjetivo, Turno))
                        if (!interferenciaECMGuardian(jugadorActual, vectorEstados[jugadorObjetivo].filaMapa, vectorEstados[jugadorObjetivo].columnaMapa, vectorEstados[jugadorActual].vectorListasHexLDV[jugadorObjetivo]))
                            Result--;
            }

            // Modificador por localización del objetivo
            if (jugadorObjetivo != jugadorObjetivoPrimario)     // Si el objetivo no es el primario, calculamos el modificador por localización al que esta apuntando el jugador
                if (vectorEstados[jugadorActual].vectorAngulosTorso[jugadorObjetivo] == anguloDisparo.Frontal)
                    Result++;
                else
                    Result += 2;
            // Si el objetivo es el mech primario (el que el jugador esta apuntando), el modificador por localización ya se ha calculado al resolver la acción de caída o matacross


            int distanciaObjetivo = Mapa.distanciaHexagonos(vectorEstados[jugadorActual].filaMapa, vectorEstados[jugadorActual].columnaMapa,
                                                       vectorEstados[jugadorObjetivo].filaMapa, vectorEstados[jugadorObjetivo].columnaMapa);
            // Range bands are exclusive below and inclusive above. With Corto 3, Medio 6, Largo 9,
            // distance 6 adds 2 and distance 7 adds 4. Distance 3 or less, or beyond Largo, adds
            // no range modifier here.
            if (distanciaObjetivo > arma.Corto && distanciaObjetivo <= arma.Medio)   // Modificador por distancia
                Result += 2;
            else if (distanciaObjetivo > arma.Medio && distanciaObjetivo <= arma.Largo)
                Result += 4;
            // This is added on top of any band modifier. With Minimo 3, distance 1 adds 3-1+1 = 3
            // and distance 3 adds 1. A Minimo of 0 adds nothing at any distance of 1 or more.
            if (distanciaObjetivo <= arma.Minimo)        // En el rango minimo
                Result += arma.Minimo - distanciaObjetivo + 1;


            // Modificador por movimiento del objetivo
            if (vectorEstados[jugadorObjetivo].tipoMovimiento == tipoMov.Inmovil &&
                (!vectorEstados[jugadorObjetivo].mechWarrior.consciente || vectorEstados[jugadorObjetivo].mechDesconectado))
                Result -= 4;            // Objetivo inmoviliza y piloto inconsciente o mech desconectado
            else
            {
                // Distances 0 to 2 add nothing. For example, 8 hexes moved adds 3, plus 1 more if
                // the target jumped.
                int distanciaObjetivoRecorrida = vectorEstados[jugadorObjetivo].distanciaRecorrida;
                if (distanciaObjetivoRecorrida >= 3 && distanciaObjetivoRecorrida <= 4)
                    Result++;
                else if (distanciaObjetivoRecorrida >= 5 && distanciaObjetivoRecorrida <= 6)
                    Result += 2;
                else if (distanciaObjetivoRecorrida >= 7 && distanciaObjetivoRecorrida <= 9)
                    Result += 3;
                else if (distanciaObjetivoRecorrida >= 10)
                    Result += 4;

                if (vectorEstados[jugadorObjetivo].tipoMovimiento == tipoMov.Saltar)
                    Result++;
            }


            // A prone target is easier to hit when adjacent and harder at range 2 or more.
            if (vectorEstados[jugadorObjetivo].enSuelo)         // El objetivo esta en el suelo
                if (distanciaObjetivo == 1)   // Distancia = 1
                    Result -= 2;
                else                        // Distancia >= 2
                    Result++;

             // El objetivo esta atascado
            if (vectorEstados[jugadorObjetivo].atascado)
                Result -= 2;


            int fMA = vectorEstados[jugadorActual].filaMapa, cMA = vectorEstados[jugadorActual].columnaMapa;
            int nivelAtacante = mapaJuego.MapaHex[fMA, cMA].Nivel + 1;
            int fMO = vectorEstados[jugadorObjetivo].filaMapa, cMO = vectorEstados[jugadorObjetivo].columnaMapa;
            // Both mech positions use the hex level plus one. The hexagon version passes the bare
            // level for its target.
            int nivelObjetivo = mapaJuego.MapaHex[fMO, cMO].Nivel + 1;
            Result += calculaModDisparoTerreno(fMA, cMA, nivelAtacante, fMO, cMO, nivelObjetivo);


            // Cover is stored per attacker, so the same target may have cover against one mech and
            // not against another.
            if (vectorEstados[jugadorObjetivo].vectorCoberturas[jugadorActual])      // El objetivo tiene una cobertura
                Result += 3 ;

            return Result;
        }


        /// <summary>
        /// Returns the modifiers for firing at a map hex rather than at a mech. The caller adds the
        /// base roll.
        /// </summary>
        private int calculaTiradaImpactarArmaHexagono(int jugadorActual, InfoEquipo arma, InfoEquipo municion, int filaObjetivo, int columnaObjetivo)
        {
            int Result = vectorEstados[jugadorActual].vectorModAtaqueArmas[arma.Loc];
            if (municion != null)
                Result += municion.ModDisparo;

            // El lado del mech es diferente porque son las armas del torso las que pueden girar. Por tanto, si se dispara con armas de estas localizaciones, no hay que mirar el lado del hexagono, si no directamente el ladoTorso
            int ladoAtaque = (arma.Loc == (int)partesMech.PI || arma.Loc == (int)partesMech.PD) ? vectorEstados[jugadorActual].ladoHex : vectorEstados[jugadorActual].ladoTorso;
            anguloDisparo anguloHexObjetivo = mapaJuego.anguloDeDisparo(vectorEstados[jugadorActual].filaMapa, vectorEstados[jugadorActual].columnaMapa, ladoAtaque, filaObjetivo, columnaObjetivo);
            if (anguloHexObjetivo == anguloDisparo.Frontal)
                Result++;
            else
                Result += 2;

            int distanciaObjetivo = Mapa.distanciaHexagonos(vectorEstados[jugadorActual].filaMapa, vectorEstados[jugadorActual].columnaMapa,
                                                       filaObjetivo, columnaObjetivo);
            if (distanciaObjetivo > arma.Corto && distanciaObjetivo <= arma.Medio)
                Result += 2;
            else if (distanciaObjetivo > arma.Medio && distanciaObjetivo <= arma.Largo)
                Result += 4;
            if (distanciaObjetivo <= arma.Minimo)        // En el rango minimo
                Result += arma.Minimo - distanciaObjetivo + 1;

            // A flat -4 for firing at a hexagon, applied before the terrain modifiers.
            Result -= 4;	// Modificador por atacar a un hexagono


            // Modificadores por terreno atacante y del objetivo.
            int fMA = vectorEstados[jugadorActual].filaMapa, cMA = vectorEstados[jugadorActual].columnaMapa;
            int nivelAtacante = mapaJuego.MapaHex[fMA, cMA].Nivel + 1;
            // A hexagon target uses the bare hex level. A mech target in
            // calculaTiradaImpactarArmaMech uses the level plus one.
            int nivelObjetivo = mapaJuego.MapaHex[filaObjetivo, columnaObjetivo].Nivel;
            Result += calculaModDisparoTerreno(fMA, cMA, nivelAtacante, filaObjetivo, columnaObjetivo, nivelObjetivo);
            // Dense woods and smoke are checked first, so a smoky light-woods hex gets -2, not -1.
            // Water only counts when nothing above matched and the level is exactly -1.
            if (mapaJuego.MapaHex[filaObjetivo, columnaObjetivo].Objeto == tipoObjeto.BosqueDenso || mapaJuego.MapaHex[filaObjetivo, columnaObjetivo].ConHumo)
                Result -= 2;
            else if (mapaJuego.MapaHex[filaObjetivo, columnaObjetivo].Objeto == tipoObjeto.BosqueLigero)
                Result -= 1;
            else if (mapaJuego.MapaHex[filaObjetivo, columnaObjetivo].TerrenoFinal == tipoTerreno.Agua && mapaJuego.MapaHex[filaObjetivo, columnaObjetivo].Nivel == -1)
                Result++;

            return Result;
        }




        /// <summary>
        /// Fills the to-hit arrays only for weapons marked as fired. Nothing is computed when the
        /// attacker is not operative or its pilot is unconscious, and the arrays keep their
        /// previous values.
        /// </summary>
        private void calculaTiradasImpactarAtaqueArmas(int jugadorActual)
        {
            if (vectorEstados[jugadorActual].mechOperativo && vectorEstados[jugadorActual].mechWarrior.consciente)
            {
                int tiradaBase = calculaTiradaBaseImpactarArma(jugadorActual);

                int jugadorObjetivoPrimario = vectorEstados[jugadorActual].AtaqueArmasTurno.jugadorObjetivoPrimario;        // Este jugador sera el unico objetivo si puede realizar el ataque un alcholón

                for (int j = 0; j < vectorEstados[jugadorActual].AtaqueArmasTurno.vectorArmas.Length; j++)
                    if (vectorEstados[jugadorActual].AtaqueArmasTurno.vectorDisparadas[j]) // Si se ha disparado el arma, calculamos la tirada de impactarla
                    {
                        InfoEquipo arma = vectorEstados[jugadorActual].AtaqueArmasTurno.vectorArmas[j];
                        InfoEquipo municion = vectorEstados[jugadorActual].AtaqueArmasTurno.vectorMunicion[j];

                        // Takes the first operative mech found on the target hex. It stays -1 when
                        // the hex is empty or holds only non-operative mechs.
                        int jugadorObjetivo = -1; // Buscar ese objetivo en el array de mechs
                        for (int i = 0; i < vectorEstados.Length && jugadorObjetivo == -1; i++)
                            if (vectorEstados[i].mechOperativo &&
                                vectorEstados[i].filaMapa == vectorEstados[jugadorActual].AtaqueArmasTurno.vectorObjetivos[j].X &&
                                vectorEstados[i].columnaMapa == vectorEstados[jugadorActual].AtaqueArmasTurno.vectorObjetivos[j].Y)
                                jugadorObjetivo = i;

                        // Hay un mech y el tipo de disparo es directo (no un tiro alcholón)
                        if (jugadorObjetivo != -1 && vectorEstados[jugadorActual].AtaqueArmasTurno.vectorTipoObjetivos[j] == tipoObjetivo.Mech)
                            vectorEstados[jugadorActual].AtaqueArmasTurno.vectorTiradasImpactarMech[j] = tiradaBase +
                                                                                        calculaTiradaImpactarArmaMech(jugadorActual, arma, municion, jugadorObjetivo, jugadorObjetivoPrimario);


                            if (vectorEstados[jugadorActual].AtaqueArmasTurno.vectorTipoObjetivos[j] == tipoObjetivo.Mech ||
                                vectorEstados[jugadorActual].AtaqueArmasTurno.vectorTipoObjetivos[j] == tipoObjetivo.Hexagono)
                            {
                                int filaObjetivo = vectorEstados[jugadorActual].AtaqueArmasTurno.vectorObjetivos[j].X;
                                int columnaObjetivo = vectorEstados[jugadorActual].AtaqueArmasTurno.vectorObjetivos[j].Y;
                                vectorEstados[jugadorActual].AtaqueArmasTurno.vectorTiradasImpactarHexagono[j] = tiradaBase +
                                                                                         calculaTiradaImpactarArmaHexagono(jugadorActual, arma, municion,
                                                                                            filaObjetivo, columnaObjetivo);
                            }
                    }
            }
        }




        /// <summary>
        /// Control is removed first, so the player cannot change the declared attack while it is
        /// processed.
        /// </summary>
        public void aceptarAtaqueArmasJugador()        // El jugador acepta en ataque con armas de los mechs
        {
            // Declaramos que no se puede dar marcha atras!!!
            EventoQuitarControl();

            // Taking a club skips the to-hit calculation. The turn still advances to the next
            // player.
            if (!vectorEstados[Jugador].AtaqueArmasTurno.cogerGarrote)   // Si el jugador ha cogido mazo, no hay que calcular tiradas de impactar
                calculaTiradasImpactarAtaqueArmas(Jugador);
            // This recurses into the next player's weapon phase. After the last player the index
            // goes back to 0 before resolving, so the next turn starts from the top.
            if (indiceJugador < numJugadores - 1)       // Aun no han acabado todos los jugadores
            {
                indiceJugador++;
                faseAtaqueArmasJugador();
            }
            else
            {
                indiceJugador = 0;                      // Inicializamos el indice para el siguiente turno
                resolverAtaqueArmasJugador();
            }
        }
    }
}
