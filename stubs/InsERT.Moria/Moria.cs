// Stand-in for the host program's SDK, written from the plug-in's calls: the host's session holds
// the database in memory, and its windows are read and written on the console.
using InsERT.Moria.Bank;
using InsERT.Moria.Klienci;
using InsERT.Moria.Listy;
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Rozszerzanie.Operacje;
using InsERT.Moria.Sfera;

using System;
using System.Collections.Generic;
using System.Linq;

namespace InsERT.Moria.Sfera
{
	public interface IUchwyt
	{
		T PodajObiektTypu<T>();
	}

	// The host's session: the database and the table of what PodajObiektTypu hands out.
	public class Uchwyt : IUchwyt
	{
		public List<Podmiot> Podmioty { get; } = new();
		public List<OperacjaBankowa> OperacjeBankowe { get; } = new();
		public Dictionary<Type, Func<object>> Obiekty { get; }

		public Uchwyt()
		{
			Obiekty = new Dictionary<Type, Func<object>>
			{
				[typeof(IPodmioty)] = () => new Podmioty(this),
				[typeof(IOperacjeBankowe)] = () => new OperacjeBankowe(this),
				[typeof(IOknoParametrowOperacji)] = () => new OknoParametrowOperacji(),
				[typeof(IOknoOperacjiZbiorczej)] = () => new OknoOperacjiZbiorczej()
			};
		}

		public T PodajObiektTypu<T>() => (T)Obiekty[typeof(T)]();
	}
}

namespace InsERT.Moria.Listy
{
	public interface IKontekstListyDanych
	{
	}
}

namespace InsERT.Moria.ModelDanych
{
	public class Podmiot
	{
		public string NazwaSkrocona { get; set; }
		public string NIP { get; set; }
	}

	public class OperacjaBankowa
	{
		public int Id { get; set; }
		public Podmiot Kontrahent { get; set; }
	}

	public class Dane<T>(List<T> wiersze)
	{
		public IEnumerable<T> Wszystkie() => wiersze;
	}
}

namespace InsERT.Moria.Klienci
{
	public interface IPodmioty
	{
		Dane<Podmiot> Dane { get; }
	}

	public class Podmioty(Uchwyt uchwyt) : IPodmioty
	{
		public Dane<Podmiot> Dane => new(uchwyt.Podmioty);
	}
}

namespace InsERT.Moria.Bank
{
	public interface IOperacjeBankowe
	{
		Dane<OperacjaBankowa> Dane { get; }
		IOperacjaBankowa Znajdz(OperacjaBankowa operacja);
	}

	public interface IOperacjaBankowa : IDisposable
	{
		OperacjaBankowa Dane { get; }
		bool Zapisz();
		IEnumerable<string> PobierzKomunikatyBledow();
	}

	public class OperacjeBankowe(Uchwyt uchwyt) : IOperacjeBankowe
	{
		public Dane<OperacjaBankowa> Dane => new(uchwyt.OperacjeBankowe);

		// An editable copy of the stored row with the same Id, or null.
		public IOperacjaBankowa Znajdz(OperacjaBankowa operacja)
		{
			OperacjaBankowa wiersz = uchwyt.OperacjeBankowe.Find(o => o.Id == operacja.Id);
			return wiersz == null ? null : new EdycjaOperacjiBankowej(uchwyt, new OperacjaBankowa { Id = wiersz.Id, Kontrahent = wiersz.Kontrahent });
		}
	}

	public class EdycjaOperacjiBankowej(Uchwyt uchwyt, OperacjaBankowa dane) : IOperacjaBankowa
	{
		private readonly List<string> komunikaty = new();

		public OperacjaBankowa Dane => dane;

		// Writes the copy back while its row is stored and its contractor is null or stored.
		public bool Zapisz()
		{
			komunikaty.Clear();
			OperacjaBankowa wiersz = uchwyt.OperacjeBankowe.Find(o => o.Id == dane.Id);
			if (wiersz == null)
				komunikaty.Add($"Operacja bankowa {dane.Id} nie istnieje w bazie.");
			else if (dane.Kontrahent != null && !uchwyt.Podmioty.Contains(dane.Kontrahent))
				komunikaty.Add($"Kontrahent {dane.Kontrahent.NazwaSkrocona} nie istnieje w bazie.");
			else
				wiersz.Kontrahent = dane.Kontrahent;
			return komunikaty.Count == 0;
		}

		public IEnumerable<string> PobierzKomunikatyBledow() => komunikaty;

		public void Dispose()
		{
		}
	}
}

namespace InsERT.Moria.Rozszerzanie
{
	public interface IDostawcaPluginow
	{
		string Adres { get; }
		string AdresWWW { get; }
		IEnumerable<string> Kontakty { get; }
		string KRS { get; }
		string Nazwa { get; }
		string NIP { get; }
		string REGON { get; }
	}

	public interface IGrupaOperacji
	{
		IEnumerable<Operacja> Operacje { get; }
		Guid Identyfikator { get; }
		string Nazwa { get; }
		string Opis { get; }
		IDostawcaPluginow Dostawca { get; }
	}
}

namespace InsERT.Moria.Rozszerzanie.Operacje
{
	public abstract class Operacja
	{
		public abstract string Nazwa { get; }
	}

	public abstract class OperacjaNaLiscieDanych<TEncja, TKlucz> : Operacja
	{
		protected abstract string[] SciezkaWMenu { get; }

		public string PozycjaWMenu => string.Join(" > ", SciezkaWMenu.Append(Nazwa));

		// The host runs the action on the keys selected in its list.
		public void Uruchom(IReadOnlyCollection<TKlucz> wybraneKlucze, IKontekstOperacji kontekstOperacji) => Wykonaj(wybraneKlucze, null, kontekstOperacji);

		protected abstract void Wykonaj(IReadOnlyCollection<TKlucz> identyfikatoryWybranychElementow, IKontekstListyDanych kontekstListyDanych, IKontekstOperacji kontekstOperacji);
	}

	public interface IKontekstOperacji
	{
		IUchwyt Uchwyt { get; }
	}

	public class KontekstOperacji(IUchwyt uchwyt) : IKontekstOperacji
	{
		public IUchwyt Uchwyt => uchwyt;
	}

	public class WynikOperacji
	{
		public bool Powodzenie { get; private init; }
		public string Komunikat { get; private init; }

		public static WynikOperacji ZakonczonaPowodzeniem() => new() { Powodzenie = true };
		public static WynikOperacji ZakonczonaNiepowodzeniem(string komunikat) => new() { Komunikat = komunikat };
	}

	public static class KomunikatyBledow
	{
		public static WynikOperacji ToWynikOperacji(this IEnumerable<string> komunikaty) => WynikOperacji.ZakonczonaNiepowodzeniem(string.Join(" ", komunikaty));
	}

	public static class Okna
	{
		public static void PokazOknoZBledem(IUchwyt uchwyt, string komunikat) => Console.WriteLine("Błąd: " + komunikat);
	}

	public abstract class ParametrOperacji(string nazwa)
	{
		public string Nazwa => nazwa;
		public bool ZezwalajNaBrakWartosci { get; set; } = true;

		// The values' descriptions and the current value's number; 0 is no value.
		public abstract string[] Opisy { get; }
		public abstract int Indeks { get; set; }
	}

	public class ParametrWyboruWartosci<T>(string nazwa, IEnumerable<T> wartosci) : ParametrOperacji(nazwa)
	{
		private readonly List<T> lista = wartosci.ToList();

		public bool ZezwalajNaWyborParametru { get; set; }
		public Func<T, string> FunkcjaOpisuWartosci { get; set; }
		public T Wartosc { get; set; }

		public override string[] Opisy => lista.Prepend(default).Select(FunkcjaOpisuWartosci).ToArray();
		public override int Indeks
		{
			get => lista.IndexOf(Wartosc) + 1;
			set => Wartosc = value == 0 ? default : lista[value - 1];
		}
	}

	public class LogicznyParametrOperacji(string nazwa) : ParametrOperacji(nazwa)
	{
		public bool? Wartosc { get; set; }

		public override string[] Opisy => new[] { "brak", "Nie", "Tak" };
		public override int Indeks
		{
			get => Wartosc == null ? 0 : Wartosc.Value ? 2 : 1;
			set => Wartosc = value == 0 ? null : value == 2;
		}
	}

	public class ParametryOperacji : List<ParametrOperacji>
	{
		public void Dodaj(ParametrOperacji parametr) => Add(parametr);
	}

	public interface IOknoParametrowOperacji
	{
		string Tytul { get; set; }
		ParametryOperacji Parametry { get; }
		bool Pokaz();
	}

	public class OknoParametrowOperacji : IOknoParametrowOperacji
	{
		public string Tytul { get; set; }
		public ParametryOperacji Parametry { get; } = new();

		// A number picks that value, an empty line keeps the current one; true only after "t".
		public bool Pokaz()
		{
			Console.WriteLine(Tytul);
			foreach (ParametrOperacji parametr in Parametry)
			{
				string[] opisy = parametr.Opisy;
				for (int i = 0; i < opisy.Length; i++)
					Console.WriteLine($"  {i} {opisy[i]}");
				while (true)
				{
					Console.Write($"{parametr.Nazwa} [{opisy[parametr.Indeks]}]: ");
					string linia = Console.ReadLine();
					if (linia == null)
						return false;
					if (int.TryParse(linia, out int indeks) && indeks >= 0 && indeks < opisy.Length)
						parametr.Indeks = indeks;
					else if (linia != "")
						continue;
					if (parametr.Indeks > 0 || parametr.ZezwalajNaBrakWartosci)
						break;
				}
			}
			Console.Write("OK? [t/n] ");
			return Console.ReadLine() == "t";
		}
	}

	public interface IOknoOperacjiZbiorczej
	{
		string Tytul { get; set; }
		void Pokaz<T>(IEnumerable<T> elementy, Func<T, WynikOperacji> operacja);
	}

	public class OknoOperacjiZbiorczej : IOknoOperacjiZbiorczej
	{
		public string Tytul { get; set; }

		public void Pokaz<T>(IEnumerable<T> elementy, Func<T, WynikOperacji> operacja)
		{
			Console.WriteLine(Tytul);
			int numer = 0;
			foreach (T element in elementy)
			{
				WynikOperacji wynik = operacja(element);
				Console.WriteLine($"{++numer}: " + (wynik.Powodzenie ? "OK" : "Błąd: " + wynik.Komunikat));
			}
		}
	}
}
