/*
 * Turns a physical-attack action into arrays indexed like the action's weapon list. The
 * constructor resolves each code into an InfoEquipo: armaFisica builds one for punches, kicks and
 * the club, and other codes are taken from the mech's equipment. It copies the target only for
 * codes that resolve, and it counts how many attacks use each mech location.
 */
using System;
using System.Drawing;

namespace BattleTech
{
    public class DatosAtaqueFisico
    {
        public InfoEquipo[]     vectorArmas;
        public Point[]          vectorObjetivos;
        public tipoObjetivo[]   vectorTipoObjetivos;
        public bool[]           vectorDisparadas;
        public int[]            vectorTiradasImpactarMech;
        public int[]            vectorLocDisparadas;

        // Los códigos 1001/1002 son puñetazos con BI/BD, 2001/2002 patadas con PI/PD y 3000 el garrote;
        // el resto son índices del equipo del mech (como en ControlAtaqueFisico)
        public DatosAtaqueFisico(DatosAccionAtaqueFisico datosAccionAtaFisico, Mech mech)
        {
            // Each per-attack array has the length of the action's weapon list, so the action's
            // target arrays must be at least that long; vectorLocDisparadas holds 8 per-location
            // counters instead.
            int n = datosAccionAtaFisico.vectorArmas.Length;
            this.vectorArmas = new InfoEquipo[n];
            this.vectorObjetivos = new Point[n];
            this.vectorTipoObjetivos = new tipoObjetivo[n];
            this.vectorDisparadas = new Boolean[n];
            this.vectorTiradasImpactarMech = new Int32[n];
            this.vectorLocDisparadas = new Int32[8];

            for (int x = 0; x < n; x++)
            {
                int codigo = datosAccionAtaFisico.vectorArmas[x];
                // Locations follow partesMech: 0 is BI, 5 is BD, 2 is PI and 3 is PD. Damage is
                // tonnage divided and rounded up, so a 55-ton mech punches for 6 (5.5) and kicks
                // or clubs for 11.
                if (codigo == 1001 || codigo == 1002)
                    this.vectorArmas[x] = armaFisica("Puño", codigo == 1001 ? 0 : 5, mech.Tons / 10d);
                else if (codigo == 2001 || codigo == 2002)
                    this.vectorArmas[x] = armaFisica("Pierna", codigo == 2001 ? 2 : 3, mech.Tons / 5d);
                else if (codigo == 3000)
                {
                    this.vectorArmas[x] = armaFisica("Garrote", 0, mech.Tons / 5d);
                    // The club counts against location 5 as well as location 0, through the
                    // secondary location tallied below.
                    this.vectorArmas[x].LocSecundaria = 5;
                }
                else if (codigo >= 0 && codigo < mech.Equipo.Length && mech.Equipo[codigo].Clase == claseSlot.ARMAFISICA)
                    this.vectorArmas[x] = mech.Equipo[codigo];

                // A code that matches nothing leaves the entry null. That entry stays not fired,
                // gets target (-1,-1) and type Nada, and adds to no location count.
                if (this.vectorArmas[x] != null)
                {
                    this.vectorDisparadas[x] = true;
                    this.vectorObjetivos[x] = datosAccionAtaFisico.vectorObjetivos[x];
                    this.vectorTipoObjetivos[x] = datosAccionAtaFisico.vectorTipoObjetivos[x];
                    this.vectorLocDisparadas[this.vectorArmas[x].Loc]++;
                    if (this.vectorArmas[x].LocSecundaria != -1)
                        this.vectorLocDisparadas[this.vectorArmas[x].LocSecundaria]++;
                }
                else
                {
                    this.vectorObjetivos[x] = new Point(-1, -1);
                    this.vectorTipoObjetivos[x] = tipoObjetivo.Nada;
                }
                // Every entry starts at Int32.MaxValue, whether or not it resolved.
                this.vectorTiradasImpactarMech[x] = Int32.MaxValue;
            }
        }

        private static InfoEquipo armaFisica(string nombre, int loc, double pupa)
        {
            InfoEquipo arma = new InfoEquipo();
            arma.Clase = claseSlot.ARMAFISICA;
            arma.Nombre = nombre;
            arma.Loc = loc;
            arma.Pupa = (int)Math.Ceiling(pupa);
            arma.Operativo = true;
            arma.Minimo = 0;
            // All range bands are 1 and the minimum is 0.
            arma.Corto = 1;
            arma.Medio = 1;
            arma.Largo = 1;
            return arma;
        }
    }
}
