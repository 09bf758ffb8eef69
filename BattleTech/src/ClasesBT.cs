/*
 * Holds the three kinds of orders a player gives in a turn: a movement with destination and step
 * list, a torso twist as reaction, and weapon attacks or picking up a club. Each class can be
 * filled from its form control, from a text file written for the automatic player, or from the
 * compact byte array made by its own to...Reducidos method through the Comunicacion helpers. In
 * each class the byte writer and reader must put and take fields in exactly the same order,
 * because nothing in the bytes marks where a field starts. The file readers check each line as
 * they read it and throw MiException at the first bad value, closing the reader before rethrowing.
 * The attack file reader also checks the orders against the given map and mech states: slots,
 * ammunition, range, line of sight, firing arc and cover.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace BattleTech
{
    //*******************************************************
    public class DatosAccionMovimiento
    {
        /// <summary>
        /// A movement order: kind of move, destination hex and facing, MASC use, and a list of
        /// steps with an amount for each.
        /// </summary>
        public tipoMov tipoMovimiento;

        /// <summary>
        /// Destination row and column, zero-based; the form and the file give them 1-based as four
        /// digits, column first, and the readers subtract one.
        /// </summary>
        public int filaDestino;
        public int columnaDestino;
        /// <summary>
        /// Facing at the destination, 0 to 5; the file reader checks that range, the form path
        /// takes the combo index unchecked.
        /// </summary>
        public int ladoDestino;

        /// <summary>
        /// Parallel to vectorCantidadMovimiento: step name and its amount share an index, and every
        /// reader here sets both arrays to the same length. For Levantarse the amount is a
        /// zero-based side.
        /// </summary>
        public string[] vectorMovimiento = null;
        public int[] vectorCantidadMovimiento = null;

        /// <summary>
        /// True only when the order asks to use MASC; the form path also needs the checkbox to be
        /// enabled.
        /// </summary>
        public bool usarMASC;

        /// <summary>
        /// Arrays start empty rather than null so the byte writer can take their Length without a
        /// null check.
        /// </summary>
        public DatosAccionMovimiento()
        {
            tipoMovimiento = tipoMov.Inmovil;
            filaDestino = columnaDestino = ladoDestino = 0;
            vectorMovimiento = new string[0];
            vectorCantidadMovimiento = new int[0];
            usarMASC = false;
        }

        public DatosAccionMovimiento(ControlMovimiento control)
        {
            // The combo's selected text is parsed as a tipoMov name; a selection that is not such
            // a name makes Enum.Parse throw.
            tipoMovimiento = (tipoMov)Enum.Parse(typeof(tipoMov), (string)control.comboBoxMov.SelectedItem);
            // Destination text is four digits, column then row, both 1-based. Example: "0512"
            // gives columnaDestino 4 and filaDestino 11. A text shorter than four characters makes
            // Substring throw.
            columnaDestino = Convert.ToInt32(control.textBoxDestino.Text.Substring(0, 2)) - 1;
            filaDestino = Convert.ToInt32(control.textBoxDestino.Text.Substring(2, 2)) - 1;
            // SelectedIndex is -1 when nothing is selected, and that value is stored as is.
            ladoDestino = control.comboBoxLadoDestino.SelectedIndex;
            // A ticked but disabled checkbox gives false.
            usarMASC = control.checkBoxMasc.Enabled && control.checkBoxMasc.Checked;

            // Counts the leading run of usable step rows: counting stops at the first row that is
            // disabled or has no or an empty selection. Example: rows 0 and 1 filled, row 2 empty,
            // row 3 filled gives 2 steps, and row 3 is ignored.
            int numPasos = 0;
            while (numPasos < control.vectorPasos.Length && control.vectorPasos[numPasos].Enabled &&
                (string)control.vectorPasos[numPasos].comboBoxPaso.SelectedItem != null && (string)control.vectorPasos[numPasos].comboBoxPaso.SelectedItem != "")
                numPasos++;
            vectorMovimiento = new string[numPasos];
            vectorCantidadMovimiento = new int[numPasos];
            for (int i = 0; i < numPasos; i++)
            {
                vectorMovimiento[i] = (string)control.vectorPasos[i].comboBoxPaso.SelectedItem;
                // Levantarse stores the shown side minus one, so 3 becomes 2. Cuerpo a Tierra
                // reads no text box and keeps amount 0; every other step takes the typed number
                // unchanged, and a non-numeric text makes Convert throw.
                if (vectorMovimiento[i] == "Levantarse") // El lado se muestra de 1 a 6
                    vectorCantidadMovimiento[i] = Convert.ToInt32(control.vectorPasos[i].textBoxPaso.Text) - 1;
                else if (vectorMovimiento[i] != "Cuerpo a Tierra")
                    vectorCantidadMovimiento[i] = Convert.ToInt32(control.vectorPasos[i].textBoxPaso.Text);
            }
        }

        //-------------------------------------------------

        public byte[] toDatosAccionMovimientoReducidos()
        {
            // Fields go into a 1000-byte scratch buffer with contador advancing past each one;
            // order is type, row, column, side, MASC, step count, then name and amount per step.
            // Note row comes before column here, unlike the text forms.
            byte[] arrayAux = new byte[1000];
            int contador = 0;
            Comunicacion.meterIntEnArray((int)tipoMovimiento, arrayAux, ref contador);
            Comunicacion.meterIntEnArray(filaDestino, arrayAux, ref contador);
            Comunicacion.meterIntEnArray(columnaDestino, arrayAux, ref contador);
            Comunicacion.meterIntEnArray(ladoDestino, arrayAux, ref contador);
            Comunicacion.meterBoolEnArray(usarMASC, arrayAux, ref contador);
            Comunicacion.meterIntEnArray(vectorMovimiento.Length, arrayAux, ref contador);
            for (int i = 0; i < vectorMovimiento.Length; i++)
            {
                Comunicacion.meterStringEnArray(vectorMovimiento[i], arrayAux, ref contador);
                Comunicacion.meterIntEnArray(vectorCantidadMovimiento[i], arrayAux, ref contador);
            }

            // Only the bytes actually written are returned, so the result length equals contador.
            byte[] array = new byte[contador];
            Array.Copy(arrayAux, array, contador);
            return array;
        }

        public void fromDatosAccionMovimientoReducidos(byte[] array)//esto solo lo deberia recibir el servidor
        {
            int contador = 0;
            // Reads the fields in the same order toDatosAccionMovimientoReducidos writes them;
            // changing the order on one side shifts every later field on the other.
            tipoMovimiento = (tipoMov)Comunicacion.sacarIntDeArray(array, ref contador);
            filaDestino = Comunicacion.sacarIntDeArray(array, ref contador);
            columnaDestino = Comunicacion.sacarIntDeArray(array, ref contador);
            ladoDestino = Comunicacion.sacarIntDeArray(array, ref contador);
            usarMASC = Comunicacion.sacarBoolDeArray(array, ref contador);
            int longitudVectores = Comunicacion.sacarIntDeArray(array, ref contador);
            // The step count is accepted only if it is non-negative and no larger than the bytes
            // still unread. Example: with 12 bytes left, a count of 40 is rejected. On rejection
            // both step arrays become empty while the header fields keep the decoded values.
            if (longitudVectores >= 0 && longitudVectores <= array.Length - contador)
            {
                vectorMovimiento = new string[longitudVectores];
                vectorCantidadMovimiento = new int[longitudVectores];
                for (int i = 0; i < longitudVectores; i++)
                {
                    vectorMovimiento[i] = Comunicacion.sacarStringDeArray(array, ref contador);
                    vectorCantidadMovimiento[i] = Comunicacion.sacarIntDeArray(array, ref contador);
                }
            }
            else
            {
                vectorMovimiento = new string[0];
                vectorCantidadMovimiento = new int[0];
            }
        }

        //************

        public void fromFile(string fichero)
        {
            // Declared outside the try so the catch can close it if it was opened.
            StreamReader flujoLectura = null;
            try
            {
                // This MiException is thrown inside the try, so it also goes through the catch and
                // is rethrown from there.
                if (!File.Exists(fichero))
                {
                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El fichero " + fichero + " no existe.");
                    throw ex;
                }

                flujoLectura = new StreamReader(fichero, Encoding.ASCII);//Encoding por si tiene caracteres especiales

                //leer el fichero: tipo de movimiento, destino, lado, MASC y pasos
                string frase = flujoLectura.ReadLine();
                // The first line must match one of the four names exactly, case included; an empty
                // file gives null here and also fails.
                if (frase != "Inmovil" && frase != "Andar" && frase != "Correr" && frase != "Saltar")
                {
                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba Inmovil, Andar, Correr o Saltar como tipo de movimiento.");
                    throw ex;
                }
                tipoMovimiento = (tipoMov)Enum.Parse(typeof(tipoMov), frase);
                // Inmovil reads nothing more: destination, side, MASC and steps keep whatever
                // values the object already held.
                if (tipoMovimiento != tipoMov.Inmovil)
                {
                    frase = flujoLectura.ReadLine();
                    // Destination line as for the form, column then row, each minus one. Example:
                    // "0708" gives columnaDestino 6 and filaDestino 7.
                    columnaDestino = Convert.ToInt32(frase.Substring(0, 2)) - 1;
                    filaDestino = Convert.ToInt32(frase.Substring(2, 2)) - 1;
                    // The side is written 1 to 6 and stored minus one, so 6 becomes 5 and 7
                    // becomes 6 and is rejected by the range check.
                    ladoDestino = Convert.ToInt32(flujoLectura.ReadLine()) - 1;
                    if (ladoDestino < 0 || ladoDestino > 5)
                    {
                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El lado de destino debe estar entre 1 y 6.");
                        throw ex;
                    }
                }
                // Only Andar and Correr read MASC and steps; Saltar stops after the side, leaving
                // usarMASC and the step arrays as they were.
                if (tipoMovimiento == tipoMov.Andar || tipoMovimiento == tipoMov.Correr)
                {
                    frase = flujoLectura.ReadLine();
                    // Only the exact strings True and False are accepted.
                    if (frase != "True" && frase != "False")
                    {
                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba True o False para usarMASC.");
                        throw ex;
                    }
                    usarMASC = (frase == "True");
                    // A negative count makes the array creation throw; a non-numeric line makes
                    // Convert throw.
                    int numPasos = Convert.ToInt32(flujoLectura.ReadLine());
                    vectorMovimiento = new string[numPasos];
                    vectorCantidadMovimiento = new int[numPasos];
                    for (int i = 0; i < numPasos; i++)
                    {
                        // Each step takes two lines, the step name and then its amount; the name
                        // must be one of the six listed.
                        vectorMovimiento[i] = flujoLectura.ReadLine();
                        if (Array.IndexOf(new string[] { "Adelante", "Atras", "Izquierda", "Derecha", "Cuerpo a Tierra", "Levantarse" }, vectorMovimiento[i]) < 0)
                        {
                            MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Paso de movimiento no válido.");
                            throw ex;
                        }
                        // Unlike the form path, every step here reads an amount line, Cuerpo a
                        // Tierra included.
                        vectorCantidadMovimiento[i] = Convert.ToInt32(flujoLectura.ReadLine());
                        if (vectorMovimiento[i] == "Levantarse") // El lado se escribe de 1 a 6
                            vectorCantidadMovimiento[i]--;
                    }
                }

                // Closing on success; the catch below covers the failure path.
                flujoLectura.Close();
            }
            catch (Exception ex)
            {
                // Any exception, including FormatException from Convert and the MiException thrown
                // above, closes the reader if it was opened and then leaves the method.
                if (flujoLectura != null)
                    flujoLectura.Close();
                throw ex;
            }
        }
    }//fin clase DatosAccionMovimiento


    //*********************************************
    public class DatosAccionReaccion
    {
        /// <summary>
        /// Starts at 1 so a control whose text names neither twist yields no twist.
        /// </summary>
        public int cambioEncaramiento = 1;//0=izq;1=no mueve;2=der

        public DatosAccionReaccion()
        {
            cambioEncaramiento = 1;
        }

        public DatosAccionReaccion(ControlReaccion controlReac)
        {
            // Compared with the combo's exact text; any other text keeps the value 1.
            if (controlReac.comboBoxReac.Text == "Girar Torso a la Izquierda")
                cambioEncaramiento = 0;
            else if (controlReac.comboBoxReac.Text == "Girar Torso a la Derecha")
                cambioEncaramiento = 2;
        }

        //-------------------------------------------------

        public byte[] toDatosAccionReaccionReducidos()
        {
            // One int written into a 100-byte scratch buffer, then trimmed to the bytes used.
            byte[] arrayAux = new byte[100];
            int contador = 0;
            Comunicacion.meterIntEnArray(cambioEncaramiento, arrayAux, ref contador);
            byte[] array = new byte[contador];
            Array.Copy(arrayAux, array, contador);
            return array;
        }

        public void fromDatosAccionReaccionReducidos(byte[] array)
        {
            int contador = 0;
            // The value is not range-checked, so any integer in the bytes is stored.
            cambioEncaramiento = Comunicacion.sacarIntDeArray(array, ref contador);
        }

        //************

        public void fromFile(string fichero)
        {            
            StreamReader flujoLectura = null;
            try
            {
                if (!File.Exists(fichero))
                {
                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El fichero " + fichero + " no existe.");
                    throw ex;
                }

                flujoLectura = new StreamReader(fichero, Encoding.ASCII);//Encoding por si tiene caracteres especiales
                

                //leer el fichero
                string frase;                
                // The file holds a single line: Igual, Izquierda or Derecha, mapped to 1, 0 and 2.
                frase = flujoLectura.ReadLine();
                switch (frase)
                {
                    case "Igual":
                        cambioEncaramiento = 1;
                        break;
                    case "Izquierda":
                        cambioEncaramiento = 0;
                        break;
                    case "Derecha":
                        cambioEncaramiento = 2;
                        break;
                    // Any other line, including null from an empty file, lands here and throws.
                    default:
                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Giro de torso no válido.");
                        throw ex;
                }
                                
                // Closing on success; the catch closes on failure and rethrows.
                flujoLectura.Close();
            }
            catch (Exception ex)
            {
                if (flujoLectura != null)
                    flujoLectura.Close();
                throw ex;
            }
        }

    }//fin de clase DatosAccionReaccion

    //*******************************************************

    public class DatosAccionAtaqueArmas
    {
        /// <summary>
        /// Index into the mech state array of the primary target, or -1 for none.
        /// </summary>
        public int jugadorObjetivoPrimario;

        /// <summary>
        /// When true the turn's attack is picking up a club, and every weapon array is left empty.
        /// </summary>
        public bool cogerGarrote;

        //estos vectores son del mismo tamaño
        public int[] vectorArmas;
        /// <summary>
        /// vectorArmas holds equipment indexes; the file path stores the index into the mech's
        /// Equipo list found through the named slot.
        /// </summary>
        public bool[] vectorDobleCadencia;
        /// <summary>
        /// Ammunition as X = location index and Y = slot; -1,-1 means no ammunition.
        /// </summary>
        public Point[] vectorMunicion;
        /// <summary>
        /// Target hex as X = column and Y = row, both zero-based; -1,-1 means no target hex.
        /// </summary>
        public Point[] vectorObjetivos;
        /// <summary>
        /// Nada whenever the weapon has no target.
        /// </summary>
        public tipoObjetivo[] vectorTipoObjetivos;

        public DatosAccionAtaqueArmas()
        {
            // -1 marks no primary target, matching the other paths.
            jugadorObjetivoPrimario = -1;

            cogerGarrote = false;

            vectorArmas = new int[0];
            vectorDobleCadencia = new bool[0];
            vectorMunicion = new Point[0];
            vectorObjetivos = new Point[0];
            vectorTipoObjetivos = new tipoObjetivo[0];
        }

        //***

        public DatosAccionAtaqueArmas(ControlAtaqueArmas controlAtaArmas)
        {
            // When the club box is ticked every other control is ignored.
            cogerGarrote = controlAtaArmas.checkBoxGarrote.Checked;

            if (!cogerGarrote)
            {
                //guardo el mech objetivo primario
                if (controlAtaArmas.comboBoxObjetivoPrimario.Text != "")
                {
                    String aux = controlAtaArmas.comboBoxObjetivoPrimario.Text;
                    // The number is taken from index 14 with length L-15 for a text of length L,
                    // dropping the last character. Example: 17 characters gives longitud 2 and
                    // inicio 14, reading characters 14 and 15. A text of 15 characters or fewer
                    // makes Substring or Convert throw.
                    int longitud = (aux.Length - 15);
                    int inicio = aux.Length - 1 - longitud;
                    jugadorObjetivoPrimario = Convert.ToInt32(aux.Substring(inicio, longitud));
                }
                else
                    jugadorObjetivoPrimario = -1;

                //guardo armas
                int numArmas = 0;
                // First pass counts ticked weapons to size the arrays; the second pass fills them
                // compactly, so entry k is the k-th ticked row. Example: rows 1 and 4 ticked fill
                // entries 0 and 1.
                for (int i = 0; i < controlAtaArmas.vectorCheksArmas.Length; i++)
                    if (controlAtaArmas.vectorCheksArmas[i].Checked == true)
                        numArmas++;

                //esto se mira antes de enviar el mensaje, y si numArmas == 0 no se manda
                vectorArmas = new int[numArmas];
                vectorDobleCadencia = new bool[numArmas];
                vectorMunicion = new Point[numArmas];
                vectorObjetivos = new Point[numArmas];
                vectorTipoObjetivos = new tipoObjetivo[numArmas];

                int contador = 0;
                for (int i = 0; i < controlAtaArmas.vectorCheksArmas.Length; i++)
                {
                    if (controlAtaArmas.vectorCheksArmas[i].Checked == true)
                    {
                        // vectorIndicesArmas maps the row to the weapon's index.
                        vectorArmas[contador] = controlAtaArmas.vectorIndicesArmas[i];

                        vectorDobleCadencia[contador] = controlAtaArmas.vectorCheksDobleCadencia[i].Checked;

                        // The selected ammunition gives its location and its starting slot; no
                        // selection gives -1,-1.
                        if (controlAtaArmas.vectorCombosMunicion[i].SelectedItem != null)
                        {
                            InfoEquipo infEq = (InfoEquipo)controlAtaArmas.vectorCombosMunicion[i].SelectedItem;
                            vectorMunicion[contador].X = infEq.Loc;
                            vectorMunicion[contador].Y = infEq.slotInicio;
                        }
                        else
                        {
                            vectorMunicion[contador].X = -1;
                            vectorMunicion[contador].Y = -1;
                        }

                        // A target is read only when the combo is enabled and not Ninguno. Its
                        // first two characters are the row and the next two the column, each minus
                        // one. Example: "0309" gives Y 2 and X 8. The type then comes from the
                        // companion combo's selected item.
                        if (controlAtaArmas.vectorCombosObjetivo[i].Enabled == true && controlAtaArmas.vectorCombosObjetivo[i].Text != "Ninguno")
                        {
                            string fil = new String((controlAtaArmas.vectorCombosObjetivo[i].Text).ToCharArray(0, 2));
                            string col = new String((controlAtaArmas.vectorCombosObjetivo[i].Text).ToCharArray(2, 2));
                            vectorObjetivos[contador].Y = Convert.ToInt32(fil) - 1;
                            vectorObjetivos[contador].X = Convert.ToInt32(col) - 1;

                            vectorTipoObjetivos[contador] = (tipoObjetivo)controlAtaArmas.vectorCombosTipoObjetivo[i].SelectedItem;
                        }
                        else
                        {
                            vectorObjetivos[contador].X = -1;
                            vectorObjetivos[contador].Y = -1;
                            vectorTipoObjetivos[contador] = tipoObjetivo.Nada;
                        }

                        contador++;
                    }//fin if (controlAtaArmas.vectorCheksArmas[i].Checked == true)
                }//fin for (int i = 0; i < controlAtaArmas.vectorCheksArmas.Length; i++)
            }
            else
            {
                // Club chosen: no primary target and no weapons.
                jugadorObjetivoPrimario = -1;

                vectorArmas = new int[0];
                vectorDobleCadencia = new bool[0];
                vectorMunicion = new Point[0];
                vectorObjetivos = new Point[0];
                vectorTipoObjetivos = new tipoObjetivo[0];
            }
        }

        //-------------------------------------------------


        public byte[] toDatosAccionAtaqueArmasReducidos()
        {
            // Uses a 7000-byte scratch buffer. Order is primary target, club flag, then, only
            // without the club, the count and seven values per weapon: weapon, double rate, ammo X
            // and Y, target X and Y, target type as int.
            byte[] arrayAux = new byte[7000];
            int contador = 0;
            Comunicacion.meterIntEnArray(jugadorObjetivoPrimario, arrayAux, ref contador);
            Comunicacion.meterBoolEnArray(cogerGarrote, arrayAux, ref contador);
            if (!cogerGarrote)
            {
                Comunicacion.meterIntEnArray(vectorArmas.Length, arrayAux, ref contador);
                for (int i = 0; i < vectorArmas.Length; i++)
                {
                    Comunicacion.meterIntEnArray(vectorArmas[i], arrayAux, ref contador);
                    Comunicacion.meterBoolEnArray(vectorDobleCadencia[i], arrayAux, ref contador);
                    Comunicacion.meterIntEnArray(vectorMunicion[i].X, arrayAux, ref contador);
                    Comunicacion.meterIntEnArray(vectorMunicion[i].Y, arrayAux, ref contador);
                    Comunicacion.meterIntEnArray(vectorObjetivos[i].X, arrayAux, ref contador);
                    Comunicacion.meterIntEnArray(vectorObjetivos[i].Y, arrayAux, ref contador);
                    Comunicacion.meterIntEnArray((int)vectorTipoObjetivos[i], arrayAux, ref contador);
                }
            }

            // Trimmed to the bytes actually written.
            byte[] array = new byte[contador];
            Array.Copy(arrayAux, array, contador);
            return array;
        }



        public void fromDatosAccionAtaqueArmasReducidos(byte[] array)//esto solo lo deberia recibir el servidor
        {
            
            int contador = 0;
            jugadorObjetivoPrimario = Comunicacion.sacarIntDeArray(array, ref contador);
            cogerGarrote = Comunicacion.sacarBoolDeArray(array, ref contador);
            // The club flag decides whether a count follows, mirroring the writer.
            if (!cogerGarrote)
            {
                int longitudVectores = Comunicacion.sacarIntDeArray(array, ref contador);
                // Same count guard as for movement; on rejection the arrays become empty while the
                // primary target and club flag keep their decoded values.
                if (longitudVectores >= 0 && longitudVectores <= array.Length - contador)
                {
                    vectorArmas = new int[longitudVectores];
                    vectorDobleCadencia = new bool[longitudVectores];
                    vectorMunicion = new Point[longitudVectores];
                    vectorObjetivos = new Point[longitudVectores];
                    vectorTipoObjetivos = new tipoObjetivo[longitudVectores];

                    for (int i = 0; i < longitudVectores; i++)
                    {
                        vectorArmas[i] = Comunicacion.sacarIntDeArray(array, ref contador);
                        vectorDobleCadencia[i] = Comunicacion.sacarBoolDeArray(array, ref contador);
                        vectorMunicion[i].X = Comunicacion.sacarIntDeArray(array, ref contador);
                        vectorMunicion[i].Y = Comunicacion.sacarIntDeArray(array, ref contador);
                        vectorObjetivos[i].X = Comunicacion.sacarIntDeArray(array, ref contador);
                        vectorObjetivos[i].Y = Comunicacion.sacarIntDeArray(array, ref contador);
                        vectorTipoObjetivos[i] = (tipoObjetivo)Comunicacion.sacarIntDeArray(array, ref contador);
                    }
                }
                else
                {
                    vectorArmas = new int[0];
                    vectorDobleCadencia = new bool[0];
                    vectorMunicion = new Point[0];
                    vectorObjetivos = new Point[0];
                    vectorTipoObjetivos = new tipoObjetivo[0];
                }
            }
            else
            {
                // The primary target is reset to -1 whatever value was encoded.
                jugadorObjetivoPrimario = -1;

                vectorArmas = new int[0];
                vectorDobleCadencia = new bool[0];
                vectorMunicion = new Point[0];
                vectorObjetivos = new Point[0];
                vectorTipoObjetivos = new tipoObjetivo[0];
            }

        }

        //************

        public void fromFile(string fichero, Mapa mapaJuego, EstadoMech[] vectorEstados, int Jugador)
        {
            // Jugador indexes vectorEstados as the acting mech; its position, equipment, facing
            // and precomputed line of sight, angles and cover drive the checks below.
            StreamReader flujoLectura = null;
            try
            {
                if (!File.Exists(fichero))
                {
                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El fichero " + fichero + " no existe.");
                    throw ex;
                }

                flujoLectura = new StreamReader(fichero, Encoding.ASCII);//Encoding por si tiene caracteres especiales
                
                //leer el fichero
                string frase;                
                frase = flujoLectura.ReadLine();
                // The first line chooses the club as True or False.
                if (frase == "True")
                {
                    int fil = vectorEstados[Jugador].filaMapa;
                    int col = vectorEstados[Jugador].columnaMapa;
                    // Picking a club needs a mech without one, standing in a hex that has at least
                    // one club, is light or dense woods, or holds a collapsed building. Example: a
                    // clear hex with NumGarrotes 0 and no collapsed building is rejected.
                    if (vectorEstados[Jugador].conGarrote)
                    {
                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede coger un garrote si ya se tiene uno.");
                        throw ex;
                    }
                    if (mapaJuego.MapaHex[fil, col].NumGarrotes <= 0 && mapaJuego.MapaHex[fil, col].Objeto != tipoObjeto.BosqueDenso && mapaJuego.MapaHex[fil, col].Objeto != tipoObjeto.BosqueLigero && mapaJuego.MapaHex[fil, col].edificioDerrumbado == false)
                    {
                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No se puede coger (o intentar coger) un garrote del hexágono en el que está el mech.");
                        throw ex;
                    }
                    cogerGarrote = true;
                }
                else if (frase == "False")
                    cogerGarrote = false;
                else
                {
                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba True o False para cogerGarrote.");
                    throw ex;
                }

                // With the club nothing more is read, and the weapon arrays are emptied.
                if (cogerGarrote)
                {
                    jugadorObjetivoPrimario = -1;

                    vectorArmas = new int[0];
                    vectorDobleCadencia = new bool[0];
                    vectorMunicion = new Point[0];
                    vectorObjetivos = new Point[0];
                    vectorTipoObjetivos = new tipoObjetivo[0];
                }
                else
                {
                    frase = flujoLectura.ReadLine();
                    // "0000" means no primary target; otherwise four digits, two per coordinate,
                    // each minus one.
                    if (frase == "0000")
                    {
                        jugadorObjetivoPrimario = -1;
                    }
                    else
                    {
                        string fil = new string(frase.ToCharArray(0, 2));
                        string col = new string(frase.ToCharArray(2, 2));
                        int filaObjetivoPrimario = Convert.ToInt32(fil) - 1;
                        int columnaObjetivoPrimario = Convert.ToInt32(col) - 1;
                        // The first pair is checked against Ancho and later matched with each
                        // state's columnaMapa, the second against Alto and filaMapa. Example:
                        // "0305" gives 2 and 4, matching a mech with columnaMapa 2 and filaMapa 4.
                        if (filaObjetivoPrimario < 0 || filaObjetivoPrimario > mapaJuego.Ancho - 1 || columnaObjetivoPrimario < 0 || columnaObjetivoPrimario > mapaJuego.Alto - 1)
                        {
                            MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Casilla objetivo primario fuera del mapa.");
                            throw ex;
                        }
                        // The first operative mech at that hex wins; if none stands there the
                        // primary target stays -1 with no error, unlike the Mech targets of each
                        // weapon.
                        jugadorObjetivoPrimario = -1;
                        for (int i = 0; i < vectorEstados.Length && jugadorObjetivoPrimario == -1; i++)
                            if (vectorEstados[i].mechOperativo == true && filaObjetivoPrimario == vectorEstados[i].columnaMapa && columnaObjetivoPrimario == vectorEstados[i].filaMapa)
                                jugadorObjetivoPrimario = i;
                    }

                    frase = flujoLectura.ReadLine();
                    // A negative count gives empty arrays; zero gives empty arrays through the
                    // loop; a non-numeric line throws.
                    int numArmas = Convert.ToInt32(frase);
                    if (numArmas >= 0)
                    {
                        vectorArmas = new int[numArmas];
                        vectorDobleCadencia = new bool[numArmas];
                        vectorMunicion = new Point[numArmas];
                        vectorObjetivos = new Point[numArmas];
                        vectorTipoObjetivos = new tipoObjetivo[numArmas];

                        for (int i = 0; i < numArmas; i++)
                        {
                            // Each weapon is a block of lines: weapon location code, slot, double
                            // rate, ammo location or -1, ammo slot, target hex or 0000, and target
                            // type.
                            frase = flujoLectura.ReadLine();
                            int localizacionLeida;
                            // Location codes map to Slots indexes: BI 0, TI 1, PI 2, PD 3, TD 4,
                            // BD 5, TC 6, CAB 7.
                            switch (frase)
                            {
                                case "CAB":
                                    localizacionLeida = 7;
                                    break;
                                case "BI":
                                    localizacionLeida = 0;
                                    break;
                                case "BD":
                                    localizacionLeida = 5;
                                    break;
                                case "PI":
                                    localizacionLeida = 2;
                                    break;
                                case "PD":
                                    localizacionLeida = 3;
                                    break;
                                case "TC":
                                    localizacionLeida = 6;
                                    break;
                                case "TI":
                                    localizacionLeida = 1;
                                    break;
                                case "TD":
                                    localizacionLeida = 4;
                                    break;
                                default:
                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba CAB, BI, BD, PI, PD, TC, TI o TD para la localizacion del arma.");
                                    throw ex;
                            }

                            frase = flujoLectura.ReadLine();
                            int slotLeido = Convert.ToInt32(frase);
                            // Head and legs accept slots 0 to 5 and the other five locations 0 to
                            // 11, checked before Slots is indexed.
                            switch (localizacionLeida)
                            {
                                case 7://Cabeza
                                case 2://PI
                                case 3://PD
                                    if (slotLeido < 0 || slotLeido > 5)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot del arma en CAB, PI o PD debe estar entre 0 y 5.");
                                        throw ex;
                                    }
                                    break;
                                default://BI,BD,TC,TI,TD
                                    if (slotLeido < 0 || slotLeido > 11)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot del arma en BI, BD, TC, TI o TD debe estar entre 0 y 11.");
                                        throw ex;
                                    }
                                    break;
                            }

                            //uno ya ha comprobado slot fuera de limites. Solo falta comprovar que en ese slot hay un arma. si no da excepcion
                            int laArma = vectorEstados[Jugador].mech.Slots[localizacionLeida][slotLeido].IndiceEquipo;
                            // IndiceEquipo -1 means an empty slot.
                            if (laArma == -1)
                            {
                                MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene un Arma.");
                                throw ex;
                            }
                            // Any filled slot resolves to an Equipo entry, so ammunition or other
                            // non-weapon classes are rejected here, and AMS is rejected just
                            // after.
                            InfoEquipo infEqArma = vectorEstados[Jugador].mech.Equipo[laArma];
                            if (infEqArma.Clase != claseSlot.ARMA)
                            {
                                MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene un Arma.");
                                throw ex;
                            }
                            if (infEqArma.Especial == "AMS")
                            {
                                MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado contiene un AMS (el AMS se dispara automáticamente).");
                                throw ex;
                            }
                            // Stores the equipment index, so naming a weapon through any of its
                            // slots gives the same value; nothing here rejects the same weapon
                            // listed twice.
                            vectorArmas[i] = laArma;

                            frase = flujoLectura.ReadLine();
                            // Double rate takes only the exact strings True or False.
                            if (frase == "True")
                                vectorDobleCadencia[i] = true;
                            else if (frase == "False")
                                vectorDobleCadencia[i] = false;
                            else
                            {
                                MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba True o False para dobleCadencia.");
                                throw ex;
                            }

                            //leer localizacion de la municion
                            frase = flujoLectura.ReadLine();
                            if (frase == "-1")//para armas de energia.
                            {
                                // -1 is accepted only when TipoArma is exactly Energía; any other
                                // weapon must name an ammunition slot.
                                if (infEqArma.TipoArma != "Energía")
                                {
                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El arma " + infEqArma.ToString() + " no es de Energía y necesita munición.");
                                    throw ex;
                                }
                                frase = flujoLectura.ReadLine();//leer el cero de slot para localizacion.
                                vectorMunicion[i].X = -1;
                                vectorMunicion[i].Y = -1;
                            }
                            else
                            {
                                // Same location table as for the weapon; localizacionLeida and
                                // slotLeido are reused for the ammunition.
                                switch (frase)
                                {
                                    case "CAB":
                                        localizacionLeida = 7;
                                        break;
                                    case "BI":
                                        localizacionLeida = 0;
                                        break;
                                    case "BD":
                                        localizacionLeida = 5;
                                        break;
                                    case "PI":
                                        localizacionLeida = 2;
                                        break;
                                    case "PD":
                                        localizacionLeida = 3;
                                        break;
                                    case "TC":
                                        localizacionLeida = 6;
                                        break;
                                    case "TI":
                                        localizacionLeida = 1;
                                        break;
                                    case "TD":
                                        localizacionLeida = 4;
                                        break;
                                    default:
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba CAB, BI, BD, PI, PD, TC, TI o TD para la localizacion del arma.");
                                        throw ex;
                                }

                                frase = flujoLectura.ReadLine();
                                slotLeido = Convert.ToInt32(frase);
                                // Same slot ranges as for the weapon.
                                switch (localizacionLeida)
                                {
                                    case 7://Cabeza
                                    case 2://PI
                                    case 3://PD
                                        if (slotLeido < 0 || slotLeido > 5)
                                        {
                                            MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot de la munición en CAB, PI o PD debe estar entre 0 y 5.");
                                            throw ex;
                                        }
                                        break;
                                    default://BI,BD,TC,TI,TD
                                        if (slotLeido < 0 || slotLeido > 11)
                                        {
                                            MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot de la munición en BI, BD, TC, TI o TD debe estar entre 0 y 11.");
                                            throw ex;
                                        }
                                        break;
                                }

                                //uno ya ha comprobado slot fuera de limites. Solo falta comprovar que en ese slot hay una municion de ese tipo. si no da excepcion
                                int laMunicion = vectorEstados[Jugador].mech.Slots[localizacionLeida][slotLeido].IndiceEquipo;
                                // The slot must hold equipment of class MUNICION that is not
                                // already in the mech's list of ammunition to eject.
                                if (laMunicion != -1)
                                {
                                    InfoEquipo infEqMunicion = vectorEstados[Jugador].mech.Equipo[laMunicion];
                                    if (infEqMunicion.Clase != claseSlot.MUNICION)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene una Munición.");
                                        throw ex;
                                    }
                                    bool encontrado = false;
                                    // Scans the eject list until the first entry equal to this
                                    // ammunition by ==.
                                    System.Collections.IEnumerator enumerador = vectorEstados[Jugador].listaMunicionExpulsar.GetEnumerator();
                                    while (enumerador.MoveNext() && !encontrado)
                                    {
                                        InfoEquipo infEqAux = (InfoEquipo)enumerador.Current;
                                        if (infEqAux == infEqMunicion)
                                            encontrado = true;
                                    }
                                    if (encontrado == true)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado contiene una Munición que ya ha sido preparada para expulsar.");
                                        throw ex;
                                    }
                                }
                                else
                                {
                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El slot indicado no contiene una Munición.");
                                    throw ex;
                                }
                                // Stores the location and slot exactly as read from the file.
                                vectorMunicion[i].X = localizacionLeida;
                                vectorMunicion[i].Y = slotLeido;
                            }

                            frase = flujoLectura.ReadLine();
                            // With 0000 the weapon gets no target: -1,-1 and Nada, whatever the
                            // discarded next line says.
                            if (frase == "0000")
                            {
                                frase = flujoLectura.ReadLine();//leer el cero del objetivo
                                vectorObjetivos[i].X = -1;
                                vectorObjetivos[i].Y = -1;
                                vectorTipoObjetivos[i] = tipoObjetivo.Nada;
                            }
                            else
                            {
                                // Same pair layout as the primary target: the first pair goes to Y
                                // and the bounds check with Ancho, the second to X and Alto.
                                string fil = new string(frase.ToCharArray(0, 2));
                                string col = new string(frase.ToCharArray(2, 2));
                                int filaObj = Convert.ToInt32(fil) - 1;
                                int colObj = Convert.ToInt32(col) - 1;
                                if (filaObj < 0 || filaObj > mapaJuego.Ancho - 1 || colObj < 0 || colObj > mapaJuego.Alto - 1)
                                {
                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Casilla objetivo del arma " + infEqArma.ToString() + " fuera del mapa.");
                                    throw ex;
                                }

                                vectorObjetivos[i].X = colObj;
                                vectorObjetivos[i].Y = filaObj;

                                frase = flujoLectura.ReadLine();
                                // For Mech, an operative mech must stand at the hex; range, line
                                // of sight, arc and cover then use values already stored in the
                                // shooter's state for that mech.
                                if (frase == "Mech")
                                {
                                    vectorTipoObjetivos[i] = tipoObjetivo.Mech;

                                    int jug_destino = -1;
                                    for (int j = 0; j < vectorEstados.Length && jug_destino == -1; j++)
                                        if (vectorEstados[j].mechOperativo == true && filaObj == vectorEstados[j].columnaMapa && colObj == vectorEstados[j].filaMapa)
                                            jug_destino = j;
                                    if (jug_destino == -1)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Ningún jugador operativo en la casilla objetivo del arma " + infEqArma.ToString() + ".");
                                        throw ex;
                                    }

                                    // Distance in hexes must not exceed the weapon's Largo.
                                    // Example: Largo 9 and distance 10 throws.
                                    int distancia = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, vectorEstados[jug_destino].filaMapa, vectorEstados[jug_destino].columnaMapa);
                                    if (distancia > infEqArma.Largo)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + infEqArma.ToString() + " está fuera de alcance.");
                                        throw ex;
                                    }
                                    if (vectorEstados[Jugador].vectorLdVs[jug_destino] == false)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No hay LDV con el jugador objetivo del arma " + infEqArma.ToString() + ".");
                                        throw ex;
                                    }
                                    anguloDisparo angulo;
                                    // Leg weapons, locations 2 and 3, use the leg angles; all
                                    // others use the torso angles.
                                    if (infEqArma.Loc == 2 || infEqArma.Loc == 3)
                                        angulo = vectorEstados[Jugador].vectorAngulosPiernas[jug_destino];
                                    else
                                        angulo = vectorEstados[Jugador].vectorAngulosTorso[jug_destino];
                                    // Firing is allowed only for a front-mounted weapon at
                                    // Frontal, a rear-mounted one at Posterior, a weapon in BD,
                                    // location 5, at Derecho, or in BI, location 0, at Izquierdo.
                                    // Example: a front-mounted weapon in TC at Derecho throws; the
                                    // same weapon in BD passes.
                                    if (infEqArma.MontajeTrasero == true || angulo != anguloDisparo.Frontal)
                                        if (infEqArma.MontajeTrasero == false || angulo != anguloDisparo.Posterior)
                                            if (infEqArma.Loc != 5 || angulo != anguloDisparo.Derecho)
                                                if (infEqArma.Loc != 0 || angulo != anguloDisparo.Izquierdo)
                                                {
                                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + infEqArma.ToString() + " no está en el ángulo adecuado.");
                                                    throw ex;
                                                }

                                    // A leg weapon cannot fire at a target with partial cover.
                                    if (infEqArma.Loc == 2 || infEqArma.Loc == 3)
                                        if (vectorEstados[Jugador].vectorCoberturas[jug_destino] == true)
                                        {
                                            MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El jugador objetivo del arma " + infEqArma.ToString() + System.Environment.NewLine
                                                + "no se puede alcanzar (arma en pierna y hay cobertura parcial)." + System.Environment.NewLine
                                                + "Desabilite el arma o elija otro objetivo.");
                                            throw ex;
                                        }
                                }
                                else if (frase == "Hexagono")
                                {
                                    // For Hexagono, line of sight and cover are computed directly
                                    // from the shooter's hex, one level above its ground, to the
                                    // target hex at its ground level; element 0 is line of sight
                                    // and element 1 partial cover.
                                    vectorTipoObjetivos[i] = tipoObjetivo.Hexagono;

                                    bool[] LDVyCobertura = mapaJuego.LdVyCobertura(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, mapaJuego.MapaHex[vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa].Nivel + 1, colObj, filaObj, mapaJuego.MapaHex[colObj, filaObj].Nivel);
                                    if (LDVyCobertura[0] == false)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. No hay LDV con el hexagono objetivo del arma " + infEqArma.ToString() + ".");
                                        throw ex;
                                    }

                                    // Same range limit as for Mech targets.
                                    int distancia = Mapa.distanciaHexagonos(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, colObj, filaObj);
                                    if (distancia > infEqArma.Largo)
                                    {
                                        MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El hexagono objetivo del arma " + infEqArma.ToString() + " está fuera de alcance.");
                                        throw ex;
                                    }

                                    int ladoAngulo;
                                    // Leg weapons take the arc from the hex facing, others from
                                    // the torso facing; anguloDeDisparo then gives the angle
                                    // checked by the same four-way rule as above.
                                    if (infEqArma.Loc == 2 || infEqArma.Loc == 3)
                                        ladoAngulo = vectorEstados[Jugador].ladoHex;
                                    else
                                        ladoAngulo = vectorEstados[Jugador].ladoTorso;
                                    anguloDisparo angulo = mapaJuego.anguloDeDisparo(vectorEstados[Jugador].filaMapa, vectorEstados[Jugador].columnaMapa, ladoAngulo, colObj, filaObj);
                                    if (infEqArma.MontajeTrasero == true || angulo != anguloDisparo.Frontal)
                                        if (infEqArma.MontajeTrasero == false || angulo != anguloDisparo.Posterior)
                                            if (infEqArma.Loc != 5 || angulo != anguloDisparo.Derecho)
                                                if (infEqArma.Loc != 0 || angulo != anguloDisparo.Izquierdo)
                                                {
                                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El hexagono objetivo del arma " + infEqArma.ToString() + " no está en el ángulo adecuado.");
                                                    throw ex;
                                                }

                                    // A leg weapon cannot fire at a hex with partial cover.
                                    if (infEqArma.Loc == 2 || infEqArma.Loc == 3)
                                        if (LDVyCobertura[1] == true)
                                        {
                                            MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. El hexagono objetivo del arma " + infEqArma.ToString() + System.Environment.NewLine
                                                + "no se puede alcanzar (arma en pierna y hay cobertura parcial)." + System.Environment.NewLine
                                                + "Desabilite el arma o elija otro objetivo.");
                                            throw ex;
                                        }
                                }
                                else if (frase == "Ninguno")
                                {
                                    // Ninguno keeps the coordinates just read but marks the type
                                    // Nada.
                                    vectorTipoObjetivos[i] = tipoObjetivo.Nada;
                                }
                                else
                                {
                                    // Any other type string throws, naming the weapon in the
                                    // message.
                                    MiException ex = new MiException("ERROR en formato del fichero de accion del Jugador Automatico. Se esperaba Mech, Hexagono o Ninguno para tipoObjetivo del arma " + infEqArma.ToString() + ".");
                                    throw ex;
                                }
                            }

                        }//fin for(int i=0; i<numArmas;i++)                        
                    }
                    else
                    {
                        // Negative weapon count: no weapons.
                        vectorArmas = new int[0];
                        vectorDobleCadencia = new bool[0];
                        vectorMunicion = new Point[0];
                        vectorObjetivos = new Point[0];
                        vectorTipoObjetivos = new tipoObjetivo[0];
                    }

                }//fin if (cogerGarrote)
                
                // Closing on success; the catch closes on any failure and rethrows.
                flujoLectura.Close();
            }
            catch (Exception ex)
            {
                if (flujoLectura != null)
                    flujoLectura.Close();
                throw ex;
            }
        }

    }//fin class DatosAccionAtaqueArmas

}//fin namespace
