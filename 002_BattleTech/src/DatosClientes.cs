namespace BattleTech
{
    /// <summary>
    /// Datos de un cliente conectado al servidor: el cliente, su mech y si sigue conectado
    /// </summary>
    public class DatosClientes
    {
        public Cliente cliente;
        public Mech mech;
        public bool clienteConectado;
    }
}
