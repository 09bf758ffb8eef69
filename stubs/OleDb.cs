// Sustituto de System.Data.OleDb (proveedor Microsoft Jet de Access), que Mono no implementa.
// Solo los miembros que usan DBReader y FormOpcionesJuego. Cada consulta pasa a SQLite
// (Mono.Data.Sqlite), sobre una base de datos en memoria creada al abrir la conexión con el
// guion BattleTechBD.sql que está junto al "Data Source" de la cadena de conexión.

using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
	public class OleDbConnection
	{
		private string guion;
		internal SqliteConnection conexion;

		public OleDbConnection(string cadena)
		{
			DbConnectionStringBuilder datos = new DbConnectionStringBuilder();
			datos.ConnectionString = cadena;
			guion = Path.ChangeExtension((string)datos["Data Source"], ".sql");
		}

		public ConnectionState State
		{
			get { return conexion == null ? ConnectionState.Closed : conexion.State; }
		}

		public void Open()
		{
			conexion = new SqliteConnection("Data Source=:memory:");
			conexion.Open();
			SqliteCommand crear = new SqliteCommand(File.ReadAllText(guion), conexion);
			crear.ExecuteNonQuery();
		}

		public void Close()
		{
			conexion.Close();
			conexion = null;
		}
	}

	public class OleDbCommand
	{
		private SqliteCommand comando;

		public OleDbCommand(string sql, OleDbConnection conexion)
		{
			comando = new SqliteCommand(sql, conexion.conexion);
		}

		public SqliteParameterCollection Parameters
		{
			get { return comando.Parameters; }
		}

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(comando.ExecuteReader());
		}
	}

	public class OleDbDataReader
	{
		private SqliteDataReader lector;

		internal OleDbDataReader(SqliteDataReader lector)
		{
			this.lector = lector;
		}

		public bool Read() { return lector.Read(); }
		public void Close() { lector.Close(); }
		public int GetInt32(int i) { return lector.GetInt32(i); }
		public string GetString(int i) { return lector.GetString(i); }
		public decimal GetDecimal(int i) { return lector.GetDecimal(i); }
	}
}
