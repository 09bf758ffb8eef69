using System.Windows.Forms;
using System.Drawing;

namespace BattleTech
{
    #region Tipos
    /// <summary>
    /// Estado de la Maquina de Estados. E identifica cada una de las fases del juego.
    /// </summary>
    public enum faseJuego
    {
        Iniciativa, Movimiento, Reaccion, AtaqueArmas, AtaqueFisico, Calor, FinalTurno, FinJuego
    }

    /// <summary>
    /// Tipo de movimiento del Mech.
    /// </summary>
    public enum tipoMov
    {
        /// <summary>
        /// An enum written as text gives its member name, so renaming a member changes what is
        /// written.
        /// </summary>
        Andar, Correr, Saltar, Inmovil
    }

    /// <summary>
    /// NADA has value 0, so a claseSlot field that is never set reads as NADA.
    /// </summary>
    public enum claseSlot
    {
        NADA, ARMA, MUNICION, EQUIPO, ACTUADOR, ARMADURA, ARMAFISICA
    }

    /// <summary>
    /// Tipo de actuador. E identifica cada actuador del Mech.
    /// </summary>
    public enum tipoActuador
    {
        Cabina, SoporteVital, Sensores, Motor, Giroscopio,
        HombroD, BrazoD, AntebrazoD, ManoD,
        CaderaD, MusloD, PiernaD, PieD,
        HombroI, BrazoI, AntebrazoI, ManoI,
        CaderaI, MusloI, PiernaI, PieI
    }

    /// <summary>
    /// Direccion del disparo cuando se producen los ataques.
    /// </summary>
    public enum anguloDisparo
    {
        Frontal, Posterior, Izquierdo, Derecho, Error
    }

    /// <summary>
    /// Localizacion de la parte del Mech asi como de su panel en el interfaz.
    /// </summary>
    public enum partesMech
    {
        /// <summary>
        /// Cast to int, these values index the arrays of Mech. The first eight (BI to CAB) are the
        /// locations with structure and slots; the last three are rear armor only. Reordering
        /// changes what every stored index means.
        /// </summary>
        BI, TI, PI, PD, TD, BD, TC, CAB, TIa, TDa, TCa
    }

    /// <summary>
    /// Tipo del terreno del mapa.
    /// </summary>
    public enum tipoTerreno
    {
        Hierba, Pavimento, Agua, Pantano
    }

    /// <summary>
    /// Tipo de objeto en el mapa.
    /// </summary>
    public enum tipoObjeto
    {
        /// <summary>
        /// Nada is pinned at 255, which keeps it apart from the object values 0 to 7 and keeps its
        /// value if objects are added.
        /// </summary>
        Escombros, BosqueLigero, BosqueDenso, EdificioLigero, EdificioMedio, EdificioPesado, EdificioReforzado, Bunker, Nada = 255
    }

    /// <summary>
    /// Objetivo de un ataque fisico (MeleeAttack).
    /// </summary>
    public enum tipoObjetivo
    {
        Mech, Hexagono, Nada
    }

    /// <summary>
    /// Direccion del viento en el mapa (mapaJuego.DirViento), para la propagacion de los fuegos.
    /// </summary>
    public enum Angulos
    {
        N, NO, SO, S, SE, NE
    }

    /// <summary>
    /// Modificador del chequeo de pilotaje segun la situacion del Mech.
    /// </summary>
    public enum situacionMech
    {
        DisparosAbrasadores = 3
    }

    /// <summary>
    /// Puertos que usa el programa.
    /// </summary>
    public enum puertosConexion
    {
        /// <summary>
        /// Cast to int where a port is needed. The listening side and the connecting side must use
        /// the same value.
        /// </summary>
        General = 12340
    }
    #endregion

    #region Delegados
    /// <summary>
    /// If several handlers are combined, the caller gets only the last one's return value. The same
    /// holds for the delegates below that return bool.
    /// </summary>
    public delegate DatosConfiguracion delegadoRecibirConfiguracionServidor();
    public delegate void delegadoServidorNuevoAceptado(int maxJugadores, Mapa mapa);
    public delegate void delegadoJuegoNuevoAceptado(Mech[] vectorM, Mapa mapa, bool[] jugadorAutomatico, string[] programaJugador);
    public delegate void delegadoNuevoTurno(int Turno, int[] iniciativa);
    public delegate void delegadoResultadoAccion(int Jugador, faseJuego faseActual, bool resultado, string msgFallo);
    public delegate void delegadoCambioViento(int direccionNueva);
    /// <summary>
    /// The ref passes the caller's variable, so a handler can replace the EstadoMech the caller
    /// holds.
    /// </summary>
    public delegate void delegadoPonerControlMovimiento(int Jugador, ref EstadoMech estado);
    public delegate void delegadoPonerControlReaccion(int Jugador, ref EstadoMech estado);
    public delegate void delegadoPonerControlAtaqueArmas(int Jugador, int numJugadores, ref EstadoMech[] vectorEstados, ref Mapa mapaJuego);
    public delegate void delegadoPonerControlAtaqueFisico(int Jugador, int numJugadores, ref EstadoMech[] vectorEstados, bool punoIzdo, bool punoDcho, bool patadaIzda, bool patadaDcha, bool garrotazo);
    public delegate void delegadoQuitarControl();
    public delegate void delegadoPonerControlFinalTurno(int Jugador, ref EstadoMech estado, ref DatosConfiguracion configJuego);
    public delegate void delegadoImpactoCritico(int Jugador, int localizacion, int slot);
    public delegate void delegadoAmputarMiembro(int Jugador, int localizacion);
    public delegate void delegadoMensaje(int Jugador, string msg);
    public delegate void delegadoJuegoTerminado();
    public delegate void delegadoOpcionesJuegoAceptadas(DatosConfiguracion config);
    public delegate void delegadoTiemposJugadoresAceptados(bool limitarNormales, int tNormales, bool limitarAutomaticos, int tAutomaticos);
    public delegate void delegadoPintarHexagono(int fila, int columna);
    public delegate void delegadoHexagonoModificado(int fila, int columna);
    public delegate void delegadoEstadoMechModificado(int Jugador, ref EstadoMech estado);
    public delegate void delegadoActualizarFormulario(int Jugador, ref EstadoMech estado);
    public delegate void delegadoTextoLog(string texto);
    public delegate void delegadoPintarMechsMapa(ref EstadoMech[] vectorEstados);

    public delegate void delegadoLimpiarJuego();
    public delegate void delegadoMatarJugador(int indiceCliente);
    public delegate bool delegadoConectarServidor(string ipServidor);
    public delegate void delegadoClienteNuevoAceptado(bool exito, Servidor servidor, Mech mech);
    public delegate bool delegadoEnviarDatosCliente(string nombreCliente, Color colorMech, bool jugadorAutomatico, string fichero);
    public delegate void delegadoClienteRecibido(Cliente cliente);
    /// <summary>
    /// Through the ref, the handler can change the caller's clienteConectado.
    /// </summary>
    public delegate void delegadoClienteDesconectado(Cliente cliente, int indiceCliente, ref bool clienteConectado);
    public delegate void delegadoDatosAccionRecibidos(faseJuego faseActual, int indiceCliente, object datosAccion);
    public delegate void delegadoBotonAceptar(object datosAccion, bool jugadorAutomatico);
    public delegate void delegadoBotonExpulsarClick(int indiceCliente);
    #endregion
}
