/*
 * Runs the plug-in's two bank actions against an in-memory session of two contractors and three
 * bank transactions. Each run feeds the console windows a scripted input and returns their
 * captured output, and each test then checks that output or the contractors left on the rows.
 */
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Rozszerzanie.Operacje;
using InsERT.Moria.Sfera;
using OperacjeBankowePlugin;

using System;
using System.IO;
using System.Linq;

using Xunit;

public class Testy
{
	private readonly Uchwyt uchwyt = new();
	private readonly Podmiot zeta = new() { NazwaSkrocona = "Zeta" };
	private readonly Podmiot alfa = new() { NazwaSkrocona = "Alfa" };

	/// <summary>
	/// Ids 1 and 2 start with Zeta and Id 3 with none; Zeta is stored before Alfa, so the stored
	/// order is not alphabetical.
	/// </summary>
	public Testy()
	{
		uchwyt.Podmioty.AddRange(new[] { zeta, alfa });
		for (int id = 1; id < 4; id++)
			uchwyt.OperacjeBankowe.Add(new OperacjaBankowa { Id = id, Kontrahent = id < 3 ? zeta : null });
	}

	private Podmiot[] Kontrahenci => uchwyt.OperacjeBankowe.Select(o => o.Kontrahent).ToArray();

	private static OperacjaNaLiscieDanych<OperacjaBankowa, int>[] Operacje => new GrupaOperacji().Operacje.Cast<OperacjaNaLiscieDanych<OperacjaBankowa, int>>().ToArray();

	/// <summary>
	/// Console input and output are swapped for the whole process, so each run reads only its own
	/// input string.
	/// </summary>
	private string Uruchom(int nr, string wejscie, params int[] ids)
	{
		StringWriter wyjscie = new();
		Console.SetIn(new StringReader(wejscie));
		Console.SetOut(wyjscie);
		Operacje[nr].Uruchom(ids, new KontekstOperacji(uchwyt));
		return wyjscie.ToString();
	}

	[Fact]
	public void GrupaOferujeObieOperacjeWMenuZbiorczo()
	{
		Assert.Equal(new[] { "Zbiorczo > Przypisz podmiot do operacji bankowych", "Zbiorczo > Usuń podmiot z operacji bankowych" }, Operacje.Select(o => o.PozycjaWMenu));
	}

	[Fact]
	public void PrzypiszUstawiaPierwszegoAlfabetycznieNaWybranych()
	{
		// Answer 1 picks the first value after the "no value" entry at 0. Only two rows report,
		// and Ids 1 and 3 end with Alfa.
		Assert.EndsWith("1: OK\n2: OK\n", Uruchom(0, "1\nt\n", 1, 3, 99));
		Assert.Equal(new[] { alfa, zeta, alfa }, Kontrahenci);
	}

	[Fact]
	public void UsunCzysciKontrahentaWybranych()
	{
		// The empty line keeps the parameter's current value, and "t" confirms.
		Uruchom(1, "\nt\n", 1);
		Assert.Equal(new[] { null, zeta, null }, Kontrahenci);
	}

	[Theory]
	[InlineData(0, "1\nn\n")]
	[InlineData(1, "1\nt\n")]
	public void AnulowanieNicNieZmienia(int nr, string wejscie)
	{
		// "n" refuses the confirmation; the second case answers 1 where the clearing run gave an
		// empty line.
		Uruchom(nr, wejscie, 1, 2);
		Assert.Equal(new[] { zeta, zeta, null }, Kontrahenci);
	}

	[Fact]
	public void BladPrzedOtwarciemOkna()
	{
		foreach (int nr in new[] { 0, 1 })
			Assert.Equal("Błąd: Nie zaznaczono żadnych operacji bankowych.\n", Uruchom(nr, ""));
		uchwyt.Podmioty.Clear();
		Assert.Equal("Błąd: Brak kontrahentów w bazie.\n", Uruchom(0, "", 1));
	}

	[Fact]
	public void BladWierszaNieZatrzymujePozostalych()
	{
		Func<object> okno = uchwyt.Obiekty[typeof(IOknoOperacjiZbiorczej)];
		Action zmiana = () => uchwyt.OperacjeBankowe.RemoveAt(0);
		// Every time the plug-in obtains the batch window, zmiana runs first. zmiana is read when
		// the window is requested, so reassigning it changes what the next run removes.
		uchwyt.Obiekty[typeof(IOknoOperacjiZbiorczej)] = () => { zmiana(); return okno(); };
		// Removing Id 1 makes only the first row fail, while the rows for Ids 2 and 3 still get
		// Alfa.
		Assert.EndsWith("1: Błąd: Nie znaleziono operacji\n2: OK\n3: OK\n", Uruchom(0, "1\nt\n", 1, 2, 3));
		Assert.Equal(new[] { alfa, alfa }, Kontrahenci);
		zmiana = () => uchwyt.Podmioty.Remove(zeta);
		// Answer 2 picks Zeta, which has been removed, so Zapisz rejects it with its own message.
		Assert.EndsWith("1: Błąd: Kontrahent Zeta nie istnieje w bazie.\n", Uruchom(0, "2\nt\n", 2));
	}
}
