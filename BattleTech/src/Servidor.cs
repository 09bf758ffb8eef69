/*
 * Serializable pair of ip and puertoGeneral, set by the two-argument constructor or left at
 * defaults by the empty one.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace BattleTech
{
    [System.Serializable]
    public class Servidor
    {
        public string ip;

        public int puertoGeneral;

        public Servidor()
        {
        }

        public Servidor(string ipCli, int puertoGeneralCli)
        {
            ip = ipCli;
            puertoGeneral = puertoGeneralCli;
        }
    }
}
