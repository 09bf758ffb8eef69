/*
 * Serializable record of one client's connection and player settings, filled either by the
 * parameterless constructor, which leaves every field at its default, or by the full constructor.
 */
using System;
using System.Drawing;

namespace BattleTech
{
    [System.Serializable]
    public class Cliente
    {
        public int indiceCliente;
        public string nombre;
        public string ip;
        public int puertoGeneral;
        public Color color;
        public bool jugadorAutomatico;
        public string programaJugador;

        public Cliente()
        {
        }

        public Cliente(int indiceCli, string nombreCli, string ipCli, int puertoGeneralCli, System.Drawing.Color colorMech, bool jugAutomatico, string fichero)
        {
            indiceCliente = indiceCli;
            nombre = nombreCli;
            ip = ipCli;
            puertoGeneral = puertoGeneralCli;
            color = colorMech;
            jugadorAutomatico = jugAutomatico;

            // programaJugador keeps fichero only for automatic players; for any other player
            // fichero is ignored and the field is set to the empty string.
            if (jugAutomatico)
                programaJugador = fichero;
            else
                programaJugador = "";
        }
    }
}
