/*
 * Registers both bulk bank-operation actions as one group: the constructor builds the assign and
 * remove operations and the vendor object once, and the properties keep returning those same
 * instances.
 */
using InsERT.Moria.Rozszerzanie;
using InsERT.Moria.Rozszerzanie.Operacje;

using System;
using System.Collections.Generic;

namespace OperacjeBankowePlugin
{
	public class GrupaOperacji : IGrupaOperacji
	{
		public IEnumerable<Operacja> Operacje { get; }

		/// <summary>
		/// Being expression-bodied, a new Guid is parsed on every read, but the value is always the
		/// same.
		/// </summary>
		public Guid Identyfikator => new("B3C4D5E6-F7A8-9B0C-1D2E-3F4A5B6C7D8E");
		public string Nazwa => "Operacje na operacjach bankowych";
		public string Opis => "Masowe operacje na operacjach bankowych (przypisywanie podmiotów)";

		public IDostawcaPluginow Dostawca { get; }

		public GrupaOperacji()
		{
			Operacje = new Operacja[]
			{
				new PrzypiszPodmiotDoOperacjiBankowych(),
				new UsunPodmiotZOperacjiBankowych()
			};

			Dostawca = new DostawcaPluginow();
		}
	}
}
