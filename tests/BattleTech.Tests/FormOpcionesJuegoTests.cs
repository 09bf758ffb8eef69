/*
 * Opens the game options form and reads its private listBoxDisponibles. The list must hold the
 * weapons, ammunition and equipment from the database in this order, with their codes, and the
 * form must have an icon.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using BattleTech;
using Xunit;

namespace BattleTech.Tests
{
	public class FormOpcionesJuegoTests
	{
		[Fact]
		public void SeAbreConLasArmasMunicionesYEquipoDeLaBaseDeDatos()
		{
			FormOpcionesJuego formulario = new FormOpcionesJuego();
			formulario.Show();
			// Pending window messages are processed before the list is read.
			Application.DoEvents();

			ListBox disponibles = (ListBox)typeof(FormOpcionesJuego)
				.GetField("listBoxDisponibles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(formulario);
			string[] nombres = new string[disponibles.Items.Count];
			for (int i = 0; i < nombres.Length; i++) nombres[i] = disponibles.Items[i].ToString();
			formulario.Close();

			Assert.Equal(new[] { "AMLA 10", "AMCA 4", "Láser Ligero", "Láser Medio", "Láser Pesado", "CPP", "CA/5", "Ametralladora",
				"M. AMLA 10", "M. AMCA 4", "M. CA/5", "M. Ametralladora", "DACM", "MASC" }, nombres);
			Assert.Equal(833, ((ElementoListaEquipo)disponibles.Items[12]).codigo);
			Assert.NotNull(formulario.Icon);
		}
	}
}
