// Sustituto de un programa de jugador automático de BattleTech (el del usuario queda fuera de este proyecto).
// Se ejecuta como "JugadorAutomatico <jugador> <fase>" en la carpeta donde el cliente ha escrito mapaJ<J>.sbt,
// defmechJ<J>-<i>.sbt y mechsJ<J>.sbt, y escribe accionJ<J>.sbt: anda hacia el mech enemigo más cercano,
// dispara cada arma operativa que lo alcanza, le da una patada si está al lado y acaba el turno sin expulsar nada.
using System;
using System.Collections.Generic;
using System.IO;

namespace JugadorAutomatico
{
	class JugadorAutomatico
	{
		static string[] nombresLoc = {"BI", "TI", "PI", "PD", "TD", "BD", "TC", "CAB"};

		int jugador;
		int alto, ancho;
		string[] mapa;                          // 20 líneas por hexágono, columna a columna
		int[] fila, columna, lado;
		bool[] operativo;
		bool enSuelo;
		int andar;
		bool[] locDisparadas = new bool[8];
		string[] mech;                          // definición del mech propio

		static void Main(string[] args)
		{
			JugadorAutomatico j = new JugadorAutomatico(Convert.ToInt32(args[0]));
			List<string> accion;
			switch (args[1])
			{
				case "Movimiento": accion = j.movimiento(); break;
				case "AtaqueArmas": accion = j.ataqueArmas(); break;
				case "AtaqueFisico": accion = j.ataqueFisico(); break;
				case "FinalTurno": accion = new List<string> {"0", "0", "False", "0"}; break;
				default: accion = new List<string> {"Igual"}; break;
			}
			File.WriteAllLines("accionJ" + args[0] + ".sbt", accion.ToArray());
		}

		JugadorAutomatico(int jug)
		{
			jugador = jug;
			string[] lineas = File.ReadAllLines("mapaJ" + jug + ".sbt");
			alto = Convert.ToInt32(lineas[1]);
			ancho = Convert.ToInt32(lineas[2]);
			mapa = lineas;
			mech = File.ReadAllLines("defmechJ" + jug + "-" + jug + ".sbt");

			// mechsJ: el registro propio es el completo; los demás, reducidos de 31 líneas
			lineas = File.ReadAllLines("mechsJ" + jug + ".sbt");
			int n = Convert.ToInt32(lineas[1]);
			fila = new int[n]; columna = new int[n]; lado = new int[n]; operativo = new bool[n];
			for (int i = 0; i < n; i++)
			{
				int inicio = (i <= jug) ? 2 + 31 * i : lineas.Length - 31 * (n - i);
				operativo[i] = lineas[inicio + 1] == "True";
				columna[i] = Convert.ToInt32(lineas[inicio + 5].Substring(0, 2)) - 1;
				fila[i] = Convert.ToInt32(lineas[inicio + 5].Substring(2, 2)) - 1;
				lado[i] = Convert.ToInt32(lineas[inicio + 6]) - 1;
				if (i == jug)
				{
					enSuelo = lineas[inicio + 4] == "True";
					andar = Convert.ToInt32(lineas[inicio + 31]);
					for (int k = 0; k < 8; k++)
						locDisparadas[k] = lineas[inicio + 38 + 78 + k] == "True";
				}
			}
		}

		static string hex(int f, int c)
		{
			return (c + 1).ToString("00") + (f + 1).ToString("00");
		}

		static int distancia(int f1, int c1, int f2, int c2)
		{
			int q = c2 - c1;
			int r = (f2 - (c2 - (c2 & 1)) / 2) - (f1 - (c1 - (c1 & 1)) / 2);
			return (Math.Abs(q) + Math.Abs(r) + Math.Abs(q + r)) / 2;
		}

		// Hexágono vecino por el lado k (0 = N, en sentido horario; las columnas impares están medio hexágono más abajo)
		static void vecino(int f, int c, int k, out int fv, out int cv)
		{
			int par = (c % 2 == 0) ? 1 : 0;
			int[] df = {-1, -par, 1 - par, 1, 1 - par, -par};
			int[] dc = {0, 1, 1, 0, -1, -1};
			fv = f + df[k];
			cv = c + dc[k];
		}

		string dato(int f, int c, int linea)
		{
			return mapa[3 + (c * alto + f) * 20 + linea];
		}

		// Coste en puntos de movimiento de entrar en el hexágono, o -1 si se evita (agua, pantano, edificio, desnivel)
		int coste(int fo, int co, int f, int c)
		{
			if (f < 0 || c < 0 || f >= alto || c >= ancho) return -1;
			for (int i = 0; i < fila.Length; i++)
				if (operativo[i] && fila[i] == f && columna[i] == c) return -1;
			int desnivel = Math.Abs(Convert.ToInt32(dato(f, c, 0)) - Convert.ToInt32(dato(fo, co, 0)));
			int terreno = Convert.ToInt32(dato(f, c, 1));
			int objeto = Convert.ToInt32(dato(f, c, 2));
			if (terreno >= 2 || desnivel > 2 || (objeto >= 3 && objeto <= 7 && dato(f, c, 4) != "True")) return -1;
			return 1 + desnivel + ((objeto <= 1) ? 1 : 0) + ((objeto == 2) ? 2 : 0);
		}

		int enemigoCercano()
		{
			int elegido = -1;
			for (int i = 0; i < fila.Length; i++)
				if (i != jugador && operativo[i] && (elegido == -1 ||
					distancia(fila[jugador], columna[jugador], fila[i], columna[i]) < distancia(fila[jugador], columna[jugador], fila[elegido], columna[elegido])))
					elegido = i;
			return elegido;
		}

		// Lado hacia el que el vecino queda más cerca del objetivo
		int ladoHacia(int f, int c, int fObj, int cObj)
		{
			int mejor = 0, mejorDist = int.MaxValue;
			for (int k = 0; k < 6; k++)
			{
				int fv, cv;
				vecino(f, c, k, out fv, out cv);
				if (distancia(fv, cv, fObj, cObj) < mejorDist) { mejor = k; mejorDist = distancia(fv, cv, fObj, cObj); }
			}
			return mejor;
		}

		// Añade los giros para pasar del lado l al lado k, si caben en los puntos
		bool girar(List<string> pasos, ref int l, int k, ref int puntos)
		{
			int derecha = (k - l + 6) % 6;
			int giros = Math.Min(derecha, 6 - derecha);
			if (puntos + giros > andar) return false;
			for (int i = 0; i < giros; i++) { pasos.Add((derecha <= 3) ? "Derecha" : "Izquierda"); pasos.Add("1"); }
			puntos += giros;
			l = k;
			return true;
		}

		List<string> movimiento()
		{
			int obj = enemigoCercano();
			int f = fila[jugador], c = columna[jugador], l = lado[jugador], puntos = 0;
			List<string> pasos = new List<string>();
			if (enSuelo)
			{
				pasos.Add("Levantarse"); pasos.Add((l + 1).ToString());
				puntos = 2;
			}
			while (obj != -1 && distancia(f, c, fila[obj], columna[obj]) > 1)
			{
				int k = ladoHacia(f, c, fila[obj], columna[obj]);
				int fv, cv;
				vecino(f, c, k, out fv, out cv);
				int cuesta = coste(f, c, fv, cv);
				int lado2 = l, puntos2 = puntos;
				List<string> giros = new List<string>();
				if (cuesta < 0 || !girar(giros, ref lado2, k, ref puntos2) || puntos2 + cuesta > andar) break;
				pasos.AddRange(giros); pasos.Add("Adelante"); pasos.Add("1");
				f = fv; c = cv; l = lado2; puntos = puntos2 + cuesta;
			}
			if (obj != -1)
				girar(pasos, ref l, ladoHacia(f, c, fila[obj], columna[obj]), ref puntos);
			if (pasos.Count == 0 || andar == 0)
				return new List<string> {"Inmovil"};
			List<string> accion = new List<string> {"Andar", hex(f, c), (l + 1).ToString(), "False", (pasos.Count / 2).ToString()};
			accion.AddRange(pasos);
			return accion;
		}

		// Índice del primer slot del equipo en su localización
		int slot(int indice, int loc)
		{
			int linea = slotsInicio();
			for (int x = 0; x < 8; x++)
			{
				int ocupados = Convert.ToInt32(mech[linea++]);
				for (int y = 0; y < ocupados; y++, linea += 7)
					if (x == loc && Convert.ToInt32(mech[linea + 4]) == indice) return y;
			}
			return -1;
		}

		int slotsInicio()
		{
			int numEquipo = Convert.ToInt32(mech[40]);
			int numActuadores = Convert.ToInt32(mech[42 + 19 * numEquipo]);
			return 43 + 19 * numEquipo + 5 * numActuadores;
		}

		// Campo j del equipo i de la definición del mech
		string equipo(int i, int j)
		{
			return mech[41 + 19 * i + j];
		}

		List<string> ataqueArmas()
		{
			int obj = enemigoCercano();
			List<string> armas = new List<string>();
			int dist = (obj == -1) ? int.MaxValue : distancia(fila[jugador], columna[jugador], fila[obj], columna[obj]);
			int numEquipo = Convert.ToInt32(mech[40]);
			for (int i = 0; i < numEquipo && obj != -1; i++)
			{
				if (equipo(i, 2) != "ARMA" || equipo(i, 14) != "True" || Convert.ToInt32(equipo(i, 13)) < dist) continue;
				int loc = Convert.ToInt32(equipo(i, 4));
				string municion = "-1\n0";
				if (equipo(i, 6) != "Energía")
				{
					municion = null;
					for (int m = 0; m < numEquipo && municion == null; m++)
						if (equipo(m, 2) == "MUNICION" && equipo(m, 14) == "True" && equipo(m, 15) == equipo(i, 0) && Convert.ToInt32(equipo(m, 16)) > 0)
							municion = nombresLoc[Convert.ToInt32(equipo(m, 4))] + "\n" + slot(m, Convert.ToInt32(equipo(m, 4)));
					if (municion == null) continue;
				}
				armas.AddRange(new string[] {nombresLoc[loc], slot(i, loc).ToString(), "False"});
				armas.AddRange(municion.Split('\n'));
				armas.AddRange(new string[] {hex(fila[obj], columna[obj]), "Mech"});
			}
			List<string> accion = new List<string> {"False", (obj == -1) ? "0000" : hex(fila[obj], columna[obj]), (armas.Count / 7).ToString()};
			accion.AddRange(armas);
			return accion;
		}

		List<string> ataqueFisico()
		{
			int obj = enemigoCercano();
			if (obj == -1 || distancia(fila[jugador], columna[jugador], fila[obj], columna[obj]) != 1 || enSuelo)
				return new List<string> {"0"};
			string pierna = !locDisparadas[2] ? "PI" : (!locDisparadas[3] ? "PD" : null);
			if (pierna == null)
				return new List<string> {"0"};
			return new List<string> {"1", pierna, "2000", hex(fila[obj], columna[obj]), "Mech"};
		}
	}
}
