/*
 * Tests the readers that turn a serialized CNAB payment file, made of fixed-width 240-character
 * lines, into typed headers, lots, segments and trailers. The helpers write each field at its
 * offset into a blank line, and put a few fields at different offsets for bank code 033. They
 * build one file with a deposit lot, a TED lot, a Pix lot with a segment B and a boleto lot with a
 * segment J. The tests check the parsed values, that the Santander reader takes a TED lot under
 * form 03 but not 41, and that a short line yields an error naming the part that failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Financeiro;
using Xunit;

namespace Domain.Tests.Financeiro
{
  public class LeitoresDeRemessaTests
  {
    // Uma linha CNAB de 240 posições com os campos dados (posição inicial contada de 0, como em Substring).
    private static string linha(params (int inicio, string valor)[] campos)
    {
      // Fields that are not given stay blank, and each value overwrites characters from its offset
      // onward; a value running past position 240 makes CopyTo throw.
      var texto = new string(' ', 240).ToCharArray();
      foreach (var (inicio, valor) in campos) valor.CopyTo(0, texto, inicio, valor.Length);
      return new string(texto);
    }

    // O Santander segue as posições da FEBRABAN; o Itaú, as suas.
    private static bool santander(string banco) => banco == "033";

    /// <summary>
    /// Lot header with the company identity; only the account digit moves, written at offset 70 for
    /// 033 and at 71 otherwise.
    /// </summary>
    private static string cabecalhoDeLote(string banco, int lote, string forma) =>
      linha((0, banco), (3, lote.ToString("0000")), (7, "1"), (8, "C"), (9, "20"), (11, forma), (13, "040"), (17, "2"), (18, "12345678000195"), (52, "01500"), (58, "000000012345"), (santander(banco) ? 70 : 71, "6"), (72, "FAZENDA BOA ESPERANCA"), (230, "00"));

    /// <summary>
    /// Money fields carry two implied decimals, so 000000000125050 reads as 1250.50, and dates are
    /// ddMMyyyy. For 033 the field at offset 134 is 20 characters long, and the Santander reader
    /// returns it whole as NossoNumero.
    /// </summary>
    private static string segmentoA(string banco, int lote, int registro, string favorecido, string valor, string bancoFavorecido = "341") =>
      linha((0, banco), (3, lote.ToString("0000")), (7, "3"), (8, registro.ToString("00000")), (13, "A"), (14, "000"), (17, "018"), (20, bancoFavorecido), (43, favorecido),
            (73, "77/1"), (93, "14122026"), (101, "REA"), (119, valor), (134, santander(banco) ? "NOSSO NUMERO 0000123" : "NOSSO123"), (154, "15122026"), (162, valor), (197, "000042"), (203, "98765432000110"), (230, "00"));

    /// <summary>
    /// Lot trailer with a record count at offset 17 and a total at offset 23; the total repeats the
    /// lot's payment value.
    /// </summary>
    private static string rodapeDeLote(string banco, int lote, string registros, string valor) =>
      linha((0, banco), (3, lote.ToString("0000")), (7, "5"), (17, registros), (23, valor), (230, "00"));

    /// <summary>
    /// The lots use payment forms 01, the TED form under test, 45 and 31, which the assertions read
    /// back as deposits, TED, Pix and titles.
    /// </summary>
    private static ArquivoDePagamentosSerializadoDTO arquivo(string banco, string formaDaTed) => new ArquivoDePagamentosSerializadoDTO
    {
      Cabecalho = linha((0, banco), (3, "0000"), (7, "0"), (santander(banco) ? 163 : 14, "081"), (17, "2"), (18, "12345678000195"), (52, "01500"), (58, "000000012345"), (santander(banco) ? 70 : 71, "6"),
                        (72, "FAZENDA BOA ESPERANCA"), (102, "BANCO"), (142, "1"), (143, "14122026093015")),
      Lotes =
      {
        new ArquivoDePagamentosSerializadoDTO.Lote
        {
          FormaDePagamento = 1, Cabecalho = cabecalhoDeLote(banco, 1, "01"),
          Detalhes = { segmentoA(banco, 1, 1, "AGRO INSUMOS", "000000000125050") },
          Rodape = rodapeDeLote(banco, 1, "000003", "000000000000125050")
        },
        new ArquivoDePagamentosSerializadoDTO.Lote
        {
          FormaDePagamento = int.Parse(formaDaTed), Cabecalho = cabecalhoDeLote(banco, 2, formaDaTed),
          Detalhes = { segmentoA(banco, 2, 1, "TRANSPORTADORA NORTE", "000000000030000", "237") },
          Rodape = rodapeDeLote(banco, 2, "000003", "000000000000030000")
        },
        new ArquivoDePagamentosSerializadoDTO.Lote
        {
          FormaDePagamento = 45, Cabecalho = cabecalhoDeLote(banco, 3, "45"),
          Detalhes =
          {
            segmentoA(banco, 3, 1, "COOPERATIVA SUL", "000000000010000"),
            linha((0, banco), (3, "0003"), (7, "3"), (8, "00002"), (13, "B"), (14, "03"), (17, "2"), (18, "98765432000110"), (127, "98765432000110"))
          },
          Rodape = rodapeDeLote(banco, 3, "000004", "000000000000010000")
        },
        new ArquivoDePagamentosSerializadoDTO.Lote
        {
          FormaDePagamento = 31, Cabecalho = cabecalhoDeLote(banco, 4, "31"),
          Detalhes =
          {
            linha((0, banco), (3, "0004"), (7, "3"), (8, "00001"), (13, "J"), (14, "000"), (17, "23793381286000782713695000063305975520000370000".Substring(0, 44)),
                  (61, "DISTRIBUIDORA CENTRAL"), (91, "15122026"), (99, "000000000012000"), (114, "000000000000500"), (129, "000000000000000"),
                  (144, "14122026"), (152, "000000000011500"), (182, "77/505"), santander(banco) ? (202, "00000000000000987654") : (215, "000000000987654"), (230, "BD"))
          },
          Rodape = rodapeDeLote(banco, 4, "000004", "000000000000011500")
        }
      },
      Rodape = linha((0, banco), (3, "9999"), (7, "9"), (17, "000004"), (23, "000017"))
    };

    /// <summary>
    /// For Itaú the layout version is read from offset 14, and the generation stamp is read as
    /// ddMMyyyyHHmmss from offset 143.
    /// </summary>
    [Fact]
    public void Itau_le_cabecalho_lotes_de_deposito_ted_pix_e_boleto_e_rodape()
    {
      var remessa = new RemessaDePagamentosItauDeserializer().Deserializa(arquivo("341", "41"));

      // Zero-padded numeric fields come back as numbers: 081 as 81 and 01500 as 1500.
      Assert.Equal(new[] { 341, 81, 1500, 1 }, new[] { remessa.Cabecalho.CodigoDoBanco, remessa.Cabecalho.VersaoDoLayout, remessa.Cabecalho.CodigoDaAgencia, remessa.Cabecalho.CodigoRemessaRetorno });
      Assert.Equal(12345L, remessa.Cabecalho.NumeroDaContaCorrente);
      Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 15), remessa.Cabecalho.DataEHoraDaGeracao);

      var deposito = remessa.LoteDeDepositosProprioBanco.Depositos.Single().SegmentoA;
      Assert.Equal(1250.5M, deposito.ValorDoPagamento);
      Assert.Equal(new DateTime(2026, 12, 14), deposito.DataDePagamento);
      Assert.Equal(new DateTime(2026, 12, 15), deposito.DataEfetiva);
      // Segment A fields are checked together: the segment letter, CodigoDaCamaraCentralizadora
      // from 018 as 18, NumeroDoDocumentoNoRetorno from 000042 as 42, and the favoured name
      // trimmed of its padding.
      Assert.Equal(new object[] { "A", 18, 42, "AGRO INSUMOS" }, new object[] { deposito.Segmento, deposito.CodigoDaCamaraCentralizadora, deposito.NumeroDoDocumentoNoRetorno, deposito.NomeDoFavorecido.Trim() });
      Assert.Equal(1250.5M, remessa.LoteDeDepositosProprioBanco.Rodape.ValorDosPagamentos);
      Assert.Equal(237, remessa.LoteDeTed.Depositos.Single().SegmentoA.CodigoDoBancoFavorecido);

      var pix = remessa.LotesDePix.Single().Transferencias.Single();
      Assert.Equal(100M, pix.SegmentoA.ValorDoPagamento);
      Assert.Equal(new object[] { "03", 2, "98765432000110" }, new object[] { pix.SegmentoB.TipoDeChave, pix.SegmentoB.TipoDeInscricaoDoFavorecido, pix.SegmentoB.ChavePix.Trim() });

      var titulo = remessa.LotesDeTitulos.Single().TitulosEmCobranca.Single();
      // The title amounts 12000, 500 and 11500, with two implied decimals, give a nominal value of
      // 120, a discount of 5 and a payment of 115.
      Assert.Equal(new[] { 120M, 5M, 115M }, new[] { titulo.ValorNominalDoTitulo, titulo.ValorDosDescontos, titulo.ValorDoPagamento });
      Assert.Equal(new object[] { "77/505", "BD", new DateTime(2026, 12, 15) }, new object[] { titulo.SeuNumero.Trim(), titulo.Ocorrencias.Trim(), titulo.DataDeVencimento });
      Assert.Equal(31, remessa.LotesDeTitulos.Single().Cabecalho.FormaDePagamento);

      // The file trailer counts 4 lots and 17 records, read from offsets 17 and 23.
      Assert.Equal(new[] { 4, 17 }, new[] { remessa.Rodape.QuantidadeDeLotes, remessa.Rodape.QuantidadeDeRegistros });
    }

    [Fact]
    public void Santander_le_a_ted_da_forma_03_e_ignora_a_41()
    {
      // Form 03 is this reader's TED form; with 41, as the last assertion shows, the TED lot stays
      // null.
      var remessa = new RemessaDePagamentosSantanderDeserializer().Deserializa(arquivo("033", "03"));

      Assert.Equal(300M, remessa.LoteDeTed.Depositos.Single().SegmentoA.ValorDoPagamento);
      Assert.Equal(new[] { 33, 81 }, new[] { remessa.Cabecalho.CodigoDoBanco, remessa.Cabecalho.VersaoDoLayout });
      // The account digit is read from offset 70 in both the file header and the lot headers,
      // which is where the helpers write it for 033.
      Assert.Equal(new[] { "6", "6", "6", "6" }, new[] { remessa.Cabecalho.DigitoVerificadorDaConta, remessa.LoteDeTed.Cabecalho.DigitoVerificadorDaConta,
        remessa.LotesDePix.Single().Cabecalho.DigitoVerificadorDaConta, remessa.LotesDeTitulos.Single().Cabecalho.DigitoVerificadorDaConta });
      Assert.Equal(new[] { "NOSSO NUMERO 0000123", "NOSSO NUMERO 0000123", "00000000000000987654" }, new[] { remessa.LoteDeTed.Depositos.Single().SegmentoA.NossoNumero,
        remessa.LotesDePix.Single().Transferencias.Single().SegmentoA.NossoNumero, remessa.LotesDeTitulos.Single().TitulosEmCobranca.Single().NossoNumero });
      Assert.Null(new RemessaDePagamentosSantanderDeserializer().Deserializa(arquivo("033", "41")).LoteDeTed);
    }

    [Fact]
    public void Linhas_curtas_dao_a_falha_de_cada_parte()
    {
      var itau = new RemessaDePagamentosItauDeserializer();
      // Builds a fresh file on every call, so each corruption is tested on its own and earlier
      // ones do not leak into later checks.
      string erro(Action<ArquivoDePagamentosSerializadoDTO> estraga)
      {
        var copia = arquivo("341", "41");
        estraga(copia);
        return Assert.Throws<Exception>(() => itau.Deserializa(copia)).Message;
      }

      // Each corrupted line is cut short of the fields its reader needs, and the error prefix
      // names the header, detail, lot trailer or file trailer being read.
      Assert.StartsWith("Falha ao carregar o header do arquivo: ", erro(a => a.Cabecalho = a.Cabecalho.Substring(0, 100)));
      Assert.StartsWith("Falha ao carregar depósito: ", erro(a => a.Lotes[0].Detalhes[0] = a.Lotes[0].Detalhes[0].Substring(0, 200)));
      Assert.StartsWith("Falha ao carregar transferências Pix: ", erro(a => a.Lotes[2].Detalhes[1] = "341"));
      Assert.StartsWith("Falha ao carregar título: ", erro(a => a.Lotes[3].Detalhes[0] = "341"));
      Assert.StartsWith("Falha ao carregar o trailer do lote: ", erro(a => a.Lotes[3].Rodape = "3410004"));
      Assert.StartsWith("Falha ao carregar o trailer do arquivo: ", erro(a => a.Rodape = "341"));
    }

    [Fact]
    public void ValorDeTaxaReferencial_copia_o_dto()
    {
      var valor = new ValorDeTaxaReferencialBO();

      // Checks that Atualiza copies the taxa id, the reference date and the value unchanged.
      valor.Atualiza(new ValoresDeTaxaReferencialDTO.ValorDTO { IdTaxa = 2, DataDeReferencia = new DateTime(2026, 11, 30), Valor = 0.0112M });

      Assert.Equal(new object[] { 2, new DateTime(2026, 11, 30), 0.0112M }, new object[] { valor.IdTaxa, valor.DataDeReferencia, valor.Valor });
    }
  }
}
