using System;
using System.Drawing;

namespace BattleTech
{
    /// <summary>Clase que representa un hexágono del mapa</summary>
    [Serializable]
    public class Hexagono
    {
        public int Nivel;                           // Nivel del hexágono
        public tipoTerreno Terreno;                 // Tipo de terreno (llano, bosque, etc.)
        public bool numNivel;                       // Si se debe dibujar o no el número de nivel
        public tipoObjeto Objeto;                   // Objeto contenido en el hexágono (edificio, escombro, Mech, etc.)
        //// Para introducir edificios:
        public int FCEdificio = 0;                  // Factor constructivo del edificio, si es el caso
        public bool edificioDerrumbado = false;     // Si el edificio está derrumbado o no
        public bool ZonaPavimentada;                // Si el hexágono tiene pavimento
        public bool ZonaPantanosa;                  // Si el hexágono es pantanoso
        public bool ConRio;                         // Si el hexágono es agua o tiene agua
        public bool[] Rio = new bool[6];            // Lados del hexágono con río
        public bool ConCarretera;                   // Si el hexágono tiene un camino o carretera
        public bool[] Carretera = new bool[6];      // Lados del hexágono con carretera
        public tipoTerreno TerrenoFinal;            // Terreno real del hexágono, puede ser Agua al tenerla hexágono con pantano o sin él
        public int NumGarrotes = 0;                 // Número de garrotes que hay en el hexágono
        public bool ConFuego = false;                // Si en el hexágono hay un fuego
        public bool ConHumo = false;                // Si en el hexágono hay humo, el resultado de un fuego

        public Point Centro;                        // Punto central del hexágono
        public Point Esquina;                       // Esquina sup-izq del rectángulo que contiene el hexágono

        /// <summary>
        /// Packs only the state that changes during play: level, object, building factor and
        /// collapse, clubs, fire and smoke. Terrain, rivers, roads and drawing points are not
        /// included, so both sides must already share the map layout.
        /// </summary>
        public byte[] toHexagonoReducido()
        {
            // Scratch buffer larger than one hexagon needs; every field written below must still
            // fit inside it.
            byte[] b = new byte[100]; // Manejo temas de tamaño
            int indice = 0;           // Realmente es un puntero, pero el C# no me deja...

            Comunicacion.meterIntEnArray(Nivel, b, ref indice);
            Comunicacion.meterIntEnArray((int)Objeto, b, ref indice);
            Comunicacion.meterIntEnArray(FCEdificio, b, ref indice);
            Comunicacion.meterBoolEnArray(edificioDerrumbado, b, ref indice);
            Comunicacion.meterIntEnArray(NumGarrotes, b, ref indice);
            Comunicacion.meterBoolEnArray(ConFuego, b, ref indice);
            Comunicacion.meterBoolEnArray(ConHumo, b, ref indice);

            // Trimmed to the bytes actually written, so the result length is exactly indice.
            byte[] resultado = new byte[indice]; // Retorno sólo el tamaño utilizado
            System.Array.Copy(b, resultado, indice);
            return resultado;
        }

        /// <summary>
        /// Reads fields in the same order and type as toHexagonoReducido writes them; reordering
        /// either side corrupts every later field.
        /// </summary>
        public void fromHexagonoReducido(byte[] array)
        {
            int indice = 0;
            Nivel = Comunicacion.sacarIntDeArray(array, ref indice);
            Objeto = (tipoObjeto)Comunicacion.sacarIntDeArray(array, ref indice);
            FCEdificio = Comunicacion.sacarIntDeArray(array, ref indice);
            edificioDerrumbado = Comunicacion.sacarBoolDeArray(array, ref indice);
            NumGarrotes = Comunicacion.sacarIntDeArray(array, ref indice);
            ConFuego = Comunicacion.sacarBoolDeArray(array, ref indice);
            ConHumo = Comunicacion.sacarBoolDeArray(array, ref indice);
        }
        /// <summary>
        /// Must equal the length toHexagonoReducido returns; adding or removing a field there
        /// changes it.
        /// </summary>
        public static int longHexagonoReducido = 19;
    }
}
