using System.Net.Sockets;

namespace BattleTech
{
    /// <summary>
    /// Datos de un cliente conectado al servidor: el cliente, su mech, si sigue conectado y su conexión
    /// </summary>
    public class DatosClientes
    {
        /// <summary>
        /// All fields are public and start as null or false until whoever creates the object sets
        /// them.
        /// </summary>
        public Cliente cliente;
        public Mech mech;
        public bool clienteConectado;
        public TcpClient conexion;
        public NetworkStream ns;
    }
}
