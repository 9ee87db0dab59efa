/*
 * Assigns one chosen contractor to every selected bank operation. Wykonaj checks the selection,
 * loads all contractors sorted by short name and asks the user to pick one in a parameter window.
 * It then collects the matching bank-operation records and hands them to a bulk-operation window.
 * For each record, the window runs the lambda, which opens the record for editing, sets Kontrahent
 * and saves, turning each outcome into a WynikOperacji.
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
	public class PrzypiszPodmiotDoOperacjiBankowych : OperacjaNaLiscieDanych<OperacjaBankowa, int>
	{
		public override string Nazwa => "Przypisz podmiot do operacji bankowych";
		protected override string[] SciezkaWMenu => new string[] { "Zbiorczo" };

		protected override void Wykonaj(System.Collections.Generic.IReadOnlyCollection<int> identyfikatoryWybranychElementow, InsERT.Moria.Listy.IKontekstListyDanych kontekstListyDanych, IKontekstOperacji kontekstOperacji)
		{
			IUchwyt uchwyt = kontekstOperacji.Uchwyt;

			// An empty selection stops the method before any data is loaded or any window is
			// shown.
			if (identyfikatoryWybranychElementow.Count == 0)
			{
				Okna.PokazOknoZBledem(uchwyt, "Nie zaznaczono żadnych operacji bankowych.");
				return;
			}

			var kontrahenci = uchwyt.PodajObiektTypu<IPodmioty>()
				.Dane
				.Wszystkie()
				.OrderBy(p => p.NazwaSkrocona)
				.ToList();

			// An empty contractor list would leave the choice parameter with nothing to offer, so
			// the method stops here.
			if (kontrahenci.Count == 0)
			{
				Okna.PokazOknoZBledem(uchwyt, "Brak kontrahentów w bazie.");
				return;
			}

			IOknoParametrowOperacji parametry = uchwyt.PodajObiektTypu<IOknoParametrowOperacji>();
			parametry.Tytul = $"Przypisz podmiot do {identyfikatoryWybranychElementow.Count} operacji bankowych";

			ParametrWyboruWartosci<Podmiot> parametrPodmiotu = new ParametrWyboruWartosci<Podmiot>("Kontrahent", kontrahenci);
			parametrPodmiotu.ZezwalajNaWyborParametru = false;
			parametrPodmiotu.ZezwalajNaBrakWartosci = false;
			// Example: a contractor with short name ABC and NIP 123 is shown as "ABC [123]".
			parametrPodmiotu.FunkcjaOpisuWartosci = (Podmiot p) => p == null ? "(brak)" : p.NazwaSkrocona + " [" + p.NIP + "]";

			parametry.Parametry.Dodaj(parametrPodmiotu);

			// A false result from Pokaz ends the method with no record changed.
			if (!parametry.Pokaz())
				return;

			Podmiot wybranyPodmiot = parametrPodmiotu.Wartosc;
			// Despite ZezwalajNaBrakWartosci being false, the value is still checked for null
			// before any edit starts.
			if (wybranyPodmiot == null)
			{
				Okna.PokazOknoZBledem(uchwyt, "Nie wybrano kontrahenta.");
				return;
			}

			IOperacjeBankowe operacjeBankowe = uchwyt.PodajObiektTypu<IOperacjeBankowe>();
			// Only operations whose Id is among the selected ids are kept, and ToList fixes that
			// set before the bulk window iterates it.
			var wybraneOperacje = operacjeBankowe.Dane.Wszystkie()
				.Where(o => identyfikatoryWybranychElementow.Contains(o.Id))
				.ToList();

			IOknoOperacjiZbiorczej oknoZbiorcze = uchwyt.PodajObiektTypu<IOknoOperacjiZbiorczej>();
			oknoZbiorcze.Tytul = "Przypisywanie: " + wybranyPodmiot.NazwaSkrocona;

			oknoZbiorcze.Pokaz(wybraneOperacje, operacja =>
			{
				try
				{
					// The edit object is disposed after each record, whether the save succeeds,
					// fails or throws.
					using (IOperacjaBankowa operacjaDoEdycji = operacjeBankowe.Znajdz(operacja))
					{
						if (operacjaDoEdycji == null)
							return WynikOperacji.ZakonczonaNiepowodzeniem("Nie znaleziono operacji");

						operacjaDoEdycji.Dane.Kontrahent = wybranyPodmiot;

						if (operacjaDoEdycji.Zapisz())
						{
							return WynikOperacji.ZakonczonaPowodzeniem();
						}
						else
						{
							// On a failed save, the object's error messages become the result for
							// that record.
							return operacjaDoEdycji.PobierzKomunikatyBledow().ToWynikOperacji();
						}
					}
				}
				catch (System.Exception ex)
				{
					// Any exception is turned into a failed result with its message instead of
					// propagating out of the lambda.
					return WynikOperacji.ZakonczonaNiepowodzeniem(ex.Message);
				}
			});
		}
	}
}
