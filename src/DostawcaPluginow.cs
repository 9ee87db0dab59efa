/*
 * Holds the plugin vendor's identity as fixed values; GrupaOperacji creates one instance and
 * exposes it through its Dostawca property.
 */
using InsERT.Moria.Rozszerzanie;
using System.Collections.Generic;

namespace OperacjeBankowePlugin
{
	public class DostawcaPluginow : IDostawcaPluginow
	{
		public string Adres => "ul. Przykładowa 1, 00-001 Miasto";
		public string AdresWWW => "dostawca.example";
		/// <summary>
		/// An iterator yields the contacts lazily, so each enumeration returns the same single
		/// entry.
		/// </summary>
		public IEnumerable<string> Kontakty
		{
			get
			{
				yield return "";
			}
		}
		public string KRS => "";
		public string Nazwa => "Przykładowy Dostawca Sp. z o.o. - Przypisywanie kontrahentów do operacji bankowych";
		public string NIP => "0000000000";
		public string REGON => "000000000";
	}
}
