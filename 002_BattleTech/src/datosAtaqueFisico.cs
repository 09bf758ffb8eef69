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
    }
}
