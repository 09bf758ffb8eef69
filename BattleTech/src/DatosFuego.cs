namespace BattleTech
{
    /// <summary>
    /// Hexágono incendiado: dónde, desde qué turno y de qué tipo ("Normal" o "Incendiario")
    /// </summary>
    public class DatosFuego
    {
        /// <summary>
        /// tipo is a free string. The two values given in the summary are the only ones documented.
        /// </summary>
        public int fila;
        public int columna;
        public int turnoInicio;
        public string tipo;

        public DatosFuego(int fila, int columna, int turnoInicio, string tipo)
        {
            this.fila = fila;
            this.columna = columna;
            this.turnoInicio = turnoInicio;
            this.tipo = tipo;
        }
    }
}
