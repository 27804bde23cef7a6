/*
 * Reads the CNAB 240 payments file named on the command line and splits its nonblank lines into an
 * ArquivoDePagamentosSerializadoDTO. The lines become a file header, lots (each a header, details
 * and a trailer) and a file trailer. The bank code in the first three characters of the file
 * header picks the deserializer, and that deserializer turns the DTO into a
 * RemessaDePagamentosDTO. Each lot found in it is printed with its payments and totals, then the
 * file's lot and record counts. The exit code is 0 when printed, 1 for a bank without a reader and
 * 2 for wrong arguments.
 */
using System;
using System.IO;
using System.Linq;
using DataTransfer.DTO;
using Domain.Financeiro;

// Lê um arquivo CNAB 240 de pagamentos (remessa ou retorno do Itaú ou do Santander) e mostra os seus lotes.
public static class Program
{
  public static int Main(string[] args)
  {
    if (args.Length != 1)
    {
      Console.Error.WriteLine("uso: mono Exemplo.exe <arquivo CNAB 240>");
      return 2;
    }

    // Setting pt-BR makes the #,##0.00 formats below print 1.234,56 rather than 1,234.56.
    System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("pt-BR");
    // Blank and whitespace-only lines are dropped, so the first and last kept lines are the file
    // header and trailer.
    var linhas = File.ReadAllLines(args[0]).Where(l => l.Trim().Length > 0).ToList();
    var arquivo = new ArquivoDePagamentosSerializadoDTO { Cabecalho = linhas.First(), Rodape = linhas.Last() };
    foreach (var linha in linhas.Skip(1).Take(linhas.Count - 2))
    {
      // Posição 8 do registro: 1 cabeçalho de lote, 3 detalhe, 5 rodapé de lote.
      switch (linha[7])
      {
        // Characters 12 and 13 of a lot header hold the payment form; "45" there parses to 45.
        case '1': arquivo.Lotes.Add(new ArquivoDePagamentosSerializadoDTO.Lote { Cabecalho = linha, FormaDePagamento = int.Parse(linha.Substring(11, 2)) }); break;
        // Detail and trailer lines attach to the most recently opened lot, so they depend on the
        // lot header coming before them.
        case '3': arquivo.Lotes.Last().Detalhes.Add(linha); break;
        case '5': arquivo.Lotes.Last().Rodape = linha; break;
      }
    }

    RemessaDePagamentosDTO remessa;
    // The bank codes here are the same ones Constants.Bancos uses for Itau and Santander.
    switch (arquivo.Cabecalho.Substring(0, 3))
    {
      case "341": remessa = new RemessaDePagamentosItauDeserializer().Deserializa(arquivo); break;
      case "033": remessa = new RemessaDePagamentosSantanderDeserializer().Deserializa(arquivo); break;
      default: Console.Error.WriteLine($"Banco {arquivo.Cabecalho.Substring(0, 3)} sem leitor de pagamentos."); return 1;
    }

    Console.WriteLine($"Banco {remessa.Cabecalho.CodigoDoBanco:000} - {remessa.Cabecalho.NomeDaEmpresa.Trim()}, gerado em {remessa.Cabecalho.DataEHoraDaGeracao:dd/MM/yyyy HH:mm}");
    // Prints one lot as its header, one line per payment, and the total and record count from the
    // lot trailer. The label is 41 wide because the 30-wide name, a space and the 10-character
    // date add up to 41, which puts the total under the payment values.
    void lote(string nome, RemessaDePagamentosDTO.Lote l, System.Collections.Generic.IEnumerable<(string favorecido, DateTime data, decimal valor)> pagamentos)
    {
      Console.WriteLine($"Lote {l.Cabecalho.CodigoDoLote} - {nome} (forma {l.Cabecalho.FormaDePagamento:00})");
      foreach (var p in pagamentos) Console.WriteLine($"  {p.favorecido.Trim(),-30} {p.data:dd/MM/yyyy} {p.valor,12:#,##0.00}");
      Console.WriteLine($"  {"Total do lote",-41} {l.Rodape.ValorDosPagamentos,12:#,##0.00}  ({l.Rodape.QuantidadeDeRegistros} registros)");
    }
    // The own-bank deposit and TED lots are single and may be null, while Pix and boleto lots come
    // as lists of any length.
    if (remessa.LoteDeDepositosProprioBanco != null)
      lote("Depósitos no próprio banco", remessa.LoteDeDepositosProprioBanco, remessa.LoteDeDepositosProprioBanco.Depositos.Select(d => (d.SegmentoA.NomeDoFavorecido, d.SegmentoA.DataDePagamento, d.SegmentoA.ValorDoPagamento)));
    if (remessa.LoteDeTed != null)
      lote("TED/DOC", remessa.LoteDeTed, remessa.LoteDeTed.Depositos.Select(d => (d.SegmentoA.NomeDoFavorecido, d.SegmentoA.DataDePagamento, d.SegmentoA.ValorDoPagamento)));
    foreach (var pix in remessa.LotesDePix)
      lote("Pix", pix, pix.Transferencias.Select(t => (t.SegmentoA.NomeDoFavorecido, t.SegmentoA.DataDePagamento, t.SegmentoA.ValorDoPagamento)));
    foreach (var titulos in remessa.LotesDeTitulos)
      lote("Boletos", titulos, titulos.TitulosEmCobranca.Select(t => (t.NomeDoFavorecido, t.DataDePagamento, t.ValorDoPagamento)));
    Console.WriteLine($"{remessa.Rodape.QuantidadeDeLotes} lotes, {remessa.Rodape.QuantidadeDeRegistros} registros");
    return 0;
  }
}
