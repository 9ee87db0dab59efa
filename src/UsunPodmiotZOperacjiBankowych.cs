/*
 * Clears the contractor on each selected bank operation. Wykonaj rejects an empty selection and
 * shows a parameter window with a confirmation checkbox preset to true. It continues only when the
 * window returns true and the box is still set. It then collects the selected records, and a
 * bulk-operation window runs the per-record lambda that sets Kontrahent to null and saves.
 */
using InsERT.Moria.Bank;
using InsERT.Moria.Klienci;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Rozszerzanie;
using InsERT.Moria.Rozszerzanie.Operacje;
using InsERT.Moria.Sfera;

using System.Linq;

namespace OperacjeBankowePlugin
{
	public class UsunPodmiotZOperacjiBankowych : OperacjaNaLiscieDanych<OperacjaBankowa, int>
	{
		public override string Nazwa => "Usuń podmiot z operacji bankowych";
		protected override string[] SciezkaWMenu => new string[] { "Zbiorczo" };

		protected override void Wykonaj(System.Collections.Generic.IReadOnlyCollection<int> identyfikatoryWybranychElementow, InsERT.Moria.Listy.IKontekstListyDanych kontekstListyDanych, IKontekstOperacji kontekstOperacji)
		{
			IUchwyt uchwyt = kontekstOperacji.Uchwyt;

			if (identyfikatoryWybranychElementow.Count == 0)
			{
				Okna.PokazOknoZBledem(uchwyt, "Nie zaznaczono żadnych operacji bankowych.");
				return;
			}

			IOknoParametrowOperacji parametry = uchwyt.PodajObiektTypu<IOknoParametrowOperacji>();
			parametry.Tytul = $"Usunąć podmiot z {identyfikatoryWybranychElementow.Count} operacji bankowych?";

			LogicznyParametrOperacji parametrPotwierdzenia =
				new LogicznyParametrOperacji("Potwierdź usunięcie podmiotu");
			// Because the box starts checked, confirming the window without touching it is enough
			// to proceed.
			parametrPotwierdzenia.Wartosc = true;

			parametry.Parametry.Dodaj(parametrPotwierdzenia);

			// GetValueOrDefault treats a null checkbox value as false, so an unconfirmed window
			// and an unset or cleared box both end the method without changes.
			if (!parametry.Pokaz() || !parametrPotwierdzenia.Wartosc.GetValueOrDefault())
				return;

			IOperacjeBankowe operacjeBankowe = uchwyt.PodajObiektTypu<IOperacjeBankowe>();
			// Records are matched by Id against the selection, and ToList materialises them before
			// the bulk window runs.
			var wybraneOperacje = operacjeBankowe.Dane.Wszystkie()
				.Where(o => identyfikatoryWybranychElementow.Contains(o.Id))
				.ToList();

			IOknoOperacjiZbiorczej oknoZbiorcze = uchwyt.PodajObiektTypu<IOknoOperacjiZbiorczej>();
			oknoZbiorcze.Tytul = "Usuwanie podmiotu z operacji bankowych";

			oknoZbiorcze.Pokaz(wybraneOperacje, operacja =>
			{
				try
				{
					using (IOperacjaBankowa operacjaDoEdycji = operacjeBankowe.Znajdz(operacja))
					{
						if (operacjaDoEdycji == null)
							return WynikOperacji.ZakonczonaNiepowodzeniem("Nie znaleziono operacji");

						// Setting null removes the link, and the record is then saved the same way
						// the assignment operation saves it.
						operacjaDoEdycji.Dane.Kontrahent = null;

						if (operacjaDoEdycji.Zapisz())
						{
							return WynikOperacji.ZakonczonaPowodzeniem();
						}
						else
						{
							return operacjaDoEdycji.PobierzKomunikatyBledow().ToWynikOperacji();
						}
					}
				}
				catch (System.Exception ex)
				{
					// Exceptions become a failed result carrying the message rather than escaping
					// the lambda.
					return WynikOperacji.ZakonczonaNiepowodzeniem(ex.Message);
				}
			});
		}
	}
}
