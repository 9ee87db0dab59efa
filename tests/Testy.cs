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

	public Testy()
	{
		uchwyt.Podmioty.AddRange(new[] { zeta, alfa });
		for (int id = 1; id < 4; id++)
			uchwyt.OperacjeBankowe.Add(new OperacjaBankowa { Id = id, Kontrahent = id < 3 ? zeta : null });
	}

	private Podmiot[] Kontrahenci => uchwyt.OperacjeBankowe.Select(o => o.Kontrahent).ToArray();

	private static OperacjaNaLiscieDanych<OperacjaBankowa, int>[] Operacje => new GrupaOperacji().Operacje.Cast<OperacjaNaLiscieDanych<OperacjaBankowa, int>>().ToArray();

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
}
