/*
 * Loads a BME_3 map file into a Mapa. read checks the header through leerInfoMapa, creates the
 * grid, and then reads one fixed-size hexagon record per cell with leerHexagono, column by column.
 * It also sets each cell's screen corner and centre. The built Mapa is kept in the public field as
 * well as returned, and the file is closed even when parsing throws.
 */
using System;
using System.IO;

namespace BattleTech
{
    public class MAPReader
    {
        public Mapa mapa;

        private void leerInfoMapa(StreamReader file, out int ancho, out int alto)
        {
            string linea;

            linea = file.ReadLine();
            if (linea != "BME_3")
            {
                MiException me = new MiException("El fichero seleccionado no tiene el formato adecuado.");
                throw me;
            }
            linea = file.ReadLine();
            ancho = Convert.ToInt32(linea);
            linea = file.ReadLine();
            alto = Convert.ToInt32(linea);
            // The fourth header line is read and discarded, so the first hexagon record starts
            // right after it.
            linea = file.ReadLine();
        }

        // Lee un mapa BME_3: la cabecera y después cada hexágono, columna a columna,
        // con su esquina y su centro en pantalla (los usa la línea de visión).
        public Mapa read(string fichero)
        {
            int ancho, alto;
            StreamReader file = new StreamReader(fichero);

            try
            {
                leerInfoMapa(file, out ancho, out alto);
                crearMapa(ancho, alto);
                for (int columna = 0; columna < ancho; columna++)
                    for (int fila = 0; fila < alto; fila++)
                    {
                        // A file that ends before ancho × alto records throws EndOfStreamException
                        // rather than leaving a partly filled map.
                        if (file.EndOfStream)
                            throw new EndOfStreamException();
                        Hexagono hex = leerHexagono(file);
                        hex.Esquina = Mapa.calculaEsquina(fila, columna);
                        // The centre is a fixed offset from the corner, so a corner at (100, 50)
                        // gives a centre at (129, 75).
                        hex.Centro = new System.Drawing.Point(hex.Esquina.X + 29, hex.Esquina.Y + 25);
                        mapa.MapaHex[fila, columna] = hex;
                    }
            }
            finally
            {
                file.Close();
            }
            return mapa;
        }

        private void crearMapa(int ancho, int alto)
        {
            mapa = new Mapa(ancho, alto);
        }

        private Hexagono leerHexagono(StreamReader file)
        {
            string entrada;
            int totalLineasHex = 71;
            int ultimaLineaUtilHex = 18;

            Hexagono hex = new Hexagono();

            entrada = file.ReadLine();
            hex.Nivel = Convert.ToInt32(entrada);
            // Levels are stored offset by 100 in the file, so 100 reads as level 0 and 98 reads as
            // -2.
            hex.Nivel = hex.Nivel - 100;
            entrada = file.ReadLine();
            hex.Terreno = (tipoTerreno)Convert.ToInt32(entrada);
            entrada = file.ReadLine();
            // Only the exact text FALSE means false. Any other line, lowercase false included,
            // counts as true, here and in the flags below.
            if (entrada == "FALSE")
                hex.numNivel = false;
            else
                hex.numNivel = true;
            entrada = file.ReadLine();
            hex.Objeto = (tipoObjeto)Convert.ToInt32(entrada);
            // Only the four building types and Bunker get a construction factor; rubble, woods and
            // Nada leave FCEdificio untouched.
            switch (hex.Objeto)
            {
                case tipoObjeto.EdificioLigero:
                    hex.FCEdificio = 15;
                    break;
                case tipoObjeto.EdificioMedio:
                    hex.FCEdificio = 40;
                    break;
                case tipoObjeto.EdificioPesado:
                    hex.FCEdificio = 90;
                    break;
                case tipoObjeto.EdificioReforzado:
                    hex.FCEdificio = 120;
                    break;
                case tipoObjeto.Bunker:
                    hex.FCEdificio = 120;
                    break;
            }
            entrada = file.ReadLine();
            if (entrada == "FALSE")
                hex.ZonaPavimentada = false;
            else
                hex.ZonaPavimentada = true;
            // There is one line per river entry. ConRio is set as soon as any entry is true and is
            // never cleared here.
            for (int i = 0; i < hex.Rio.Length; i++)
            {
                entrada = file.ReadLine();
                if (entrada == "FALSE")
                    hex.Rio[i] = false;
                else
                {
                    hex.Rio[i] = true;
                    hex.ConRio = true;
                }
            }
            entrada = file.ReadLine();
            if (entrada == "FALSE")
                hex.ZonaPantanosa = false;
            else
                hex.ZonaPantanosa = true;
            for (int i = 0; i < hex.Carretera.Length; i++)
            {
                entrada = file.ReadLine();
                if (entrada == "FALSE")
                    hex.Carretera[i] = false;
                else
                {
                    hex.Carretera[i] = true;
                    hex.ConCarretera = true;
                }
            }
            // Final terrain takes the first match: swamp, then pavement, then the file's terrain
            // when the level is 0 or higher, otherwise water. For example, unpaved grass at level
            // -1 ends as Agua.
            if (hex.ZonaPantanosa)
                hex.TerrenoFinal = tipoTerreno.Pantano;
            else if (hex.ZonaPavimentada)
                hex.TerrenoFinal = tipoTerreno.Pavimento;
            else if (hex.Nivel >= 0)
                hex.TerrenoFinal = hex.Terreno;
            else
                hex.TerrenoFinal = tipoTerreno.Agua;

            for (int i = ultimaLineaUtilHex + 1; i <= totalLineasHex; i++)
                entrada = file.ReadLine();

            return hex;
        }
    }
}
