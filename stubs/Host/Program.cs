// Stand-in for the host program: reads the database from a text file, loads the plug-in's group
// and runs its actions on the transactions selected at the console.
using InsERT.Moria.ModelDanych;
using InsERT.Moria.Rozszerzanie;
using InsERT.Moria.Rozszerzanie.Operacje;
using InsERT.Moria.Sfera;
using OperacjeBankowePlugin;

using System;
using System.IO;
using System.Linq;

Uchwyt uchwyt = new();
foreach (string[] pola in File.ReadLines(args[0]).Select(l => l.Split(';')))
{
	if (pola[0] == "P")
		uchwyt.Podmioty.Add(new Podmiot { NazwaSkrocona = pola[1], NIP = pola[2] });
	else if (pola[0] == "O")
		uchwyt.OperacjeBankowe.Add(new OperacjaBankowa { Id = int.Parse(pola[1]), Kontrahent = uchwyt.Podmioty.Find(p => p.NazwaSkrocona == pola[2]) });
}

IGrupaOperacji grupa = new GrupaOperacji();
IDostawcaPluginow d = grupa.Dostawca;
Console.WriteLine($"{grupa.Nazwa} {grupa.Identyfikator}\n{grupa.Opis}\n{d.Nazwa}\n{d.Adres}, {d.AdresWWW}, NIP {d.NIP}, REGON {d.REGON}, KRS {d.KRS}, {string.Join(", ", d.Kontakty)}");
var operacje = grupa.Operacje.Cast<OperacjaNaLiscieDanych<OperacjaBankowa, int>>().ToList();
while (true)
{
	Console.WriteLine();
	foreach (OperacjaBankowa o in uchwyt.OperacjeBankowe)
		Console.WriteLine($"{o.Id}: {o.Kontrahent?.NazwaSkrocona}");
	for (int i = 0; i < operacje.Count; i++)
		Console.WriteLine($"{i + 1}. {operacje[i].PozycjaWMenu}");
	Console.Write("Operacja (pusta linia kończy): ");
	string numer = Console.ReadLine();
	if (string.IsNullOrEmpty(numer))
		break;
	Console.Write("Zaznaczone Id, po przecinku: ");
	int[] ids = (Console.ReadLine() ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToArray();
	operacje[int.Parse(numer) - 1].Uruchom(ids, new KontekstOperacji(uchwyt));
}
