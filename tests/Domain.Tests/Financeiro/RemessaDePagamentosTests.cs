/*
 * Checks that RemessaDePagamentosBuilder turns a payment authorization into a bank remittance. The
 * remittance has a file header taken from the paying account and its company, then numbered
 * batches for same-bank deposits, TED, Pix with and without key, and title payments, closed by
 * record and value totals. The helpers share one substituted repository: fornecedor registers each
 * supplier under its id and stubs the municipality lookup, item builds authorization lines under
 * authorization 77, and autorizacao attaches those lines and points their payables at the same
 * repository. The last test reaches each rejection path through one local helper that returns the
 * thrown message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.interfaces;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Financeiro
{
  public class RemessaDePagamentosTests
  {
    /// <summary>
    /// NSubstitute fills the interface-typed members of a substitute with further substitutes, so
    /// calls such as repositorio.Municipios.ConsultaMunicipio can be stubbed without extra setup;
    /// xUnit creates a new instance, and so a new repository, for every test.
    /// </summary>
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();
    private readonly BancoBO itau = new BancoBO { Codigo = "341", Nome = "Itaú Unibanco" };
    private readonly BancoBO bradesco = new BancoBO { Codigo = "237", Nome = "Bradesco" };

    /// <summary>
    /// Built anew on each call, so a test can null the headquarters address without affecting other
    /// cases; its agency, account, CNPJ and file counter drive the header values checked in the
    /// first test.
    /// </summary>
    private ContaCorrenteBO contaPagadora(BancoBO banco) => new ContaCorrenteBO
    {
      Banco = banco,
      CodigoAgencia = "15007",
      Numero = "0123456",
      NumeroDoArquivoDePagamentos = 41,
      Empresa = new EmpresaBO
      {
        RazaoSocial = "Fazenda Boa Esperança Agropecuária Ltda",
        CnpjCpf = "12.345.678/0001-95",
        IsJuridica = true,
        EnderecoDaSede = new EmpresaBO.Endereco
        {
          Logradouro = "Rodovia BR-163", Numero = "1200", Cep = "78890000",
          Municipio = new MunicipioBO { Nome = "Sorriso", Estado = new UnidadeDaFederacaoBO { Sigla = "MT" } }
        }
      }
    };

    /// <summary>
    /// Registers a supplier with the substituted repository so the builder can fetch it by id;
    /// passing a bank adds one savings account, and passing a key fills the Pix data.
    /// </summary>
    private ClienteFornecedorBO fornecedor(int id, string nome, BancoBO banco = null, string chavePix = null, string tipoDeChave = "03")
    {
      var fornecedor = new ClienteFornecedorBO { Id = id, Nome = nome, Cnpj = "98765432000110", Juridica = true, Numero = "10", Cep = "78890000", Repositorio = repositorio };
      // The supplier never gets a municipality id, so the lookup is stubbed for id 0; its Sinop
      // result is what appears as the city in segment B.
      repositorio.Municipios.ConsultaMunicipio(0).Returns(new MunicipioBO { Nome = "Sinop", Estado = new UnidadeDaFederacaoBO { Sigla = "MT" } });
      if (banco != null)
        fornecedor.ContasCorrentes.Add(new ClienteFornecedorBO.ContaCorrente { Banco = banco, CodigoAgenciaSemDigitoVerificador = 99, NumeroContaSemDigitoVerificador = 4321, DigitoVerificadorDaConta = "0", TipoDeConta = "Poupança" });
      fornecedor.DadosPix.Chave = chavePix;
      // Key type and bank id are set only when a key exists; passing tipoDeChave null together
      // with a key is how the third test reaches the missing-key-type error.
      fornecedor.DadosPix.TipoDeChave = chavePix == null ? null : tipoDeChave;
      fornecedor.DadosPix.IdBanco = chavePix == null ? (int?)null : 1;
      fornecedor.DadosPix.Banco = banco;
      repositorio.ClientesFornecedores.Consulta(id).Returns(fornecedor);
      return fornecedor;
    }

    /// <summary>
    /// Every item hangs off authorization 77, which reappears in payer document numbers such as
    /// "77/1" and "77/504"; the repository argument is replaced by autorizacao anyway.
    /// </summary>
    private static AutorizacaoDePagamentoBO.Item item(int idConta, int idFornecedor, string forma, decimal valor, string codigoDeBarras = null, IRepositorio repositorio = null) =>
      new AutorizacaoDePagamentoBO.Item
      {
        IdAutorizacao = 77,
        IdContaAPagar = idConta,
        ValorAutorizado = valor,
        ContaAPagar = new ContaAPagarBO
        {
          Id = idConta, IdFornecedor = idFornecedor, FormaDeCobranca = forma, CodigoDeBarras = codigoDeBarras,
          DataVencimento = new DateTime(2026, 12, 15), ValorPrincipal = valor, Repositorio = repositorio
        }
      };

    private AutorizacaoDePagamentoBO autorizacao(ContaCorrenteBO conta, params AutorizacaoDePagamentoBO.Item[] itens)
    {
      var autorizacao = new AutorizacaoDePagamentoBO { ContaCorrente = conta, DataDeReferencia = new DateTime(2026, 12, 14) };
      foreach (var i in itens)
      {
        // Points each payable at the shared substitute, replacing whatever the item carried.
        i.ContaAPagar.Repositorio = repositorio;
        autorizacao.Itens.Add(i);
      }
      return autorizacao;
    }

    [Fact]
    public void BuildRemessa_separa_depositos_e_boletos_do_proprio_banco_e_de_outros_bancos()
    {
      // Supplier 1 banks at Itaú like the paying account and supplier 2 at Bradesco, so their
      // deposits must land in different batches.
      fornecedor(1, "Agro Insumos", itau);
      fornecedor(2, "Transportadora Norte", bradesco);
      var conta = contaPagadora(itau);
      var pagamentos = autorizacao(conta,
        item(501, 1, "Depósito", 1000M), item(502, 1, "Depósito", 250.5M), item(503, 2, "Depósito", 300M),
        item(504, 2, "Boleto", 80M, "34191790010104351004791020150008291070026000"),
        item(505, 1, "Boleto", 120M, "23793381286000782713695000063305975520000370000"));

      var remessa = new RemessaDePagamentosBuilder(repositorio).BuildRemessa(conta, pagamentos);

      Assert.Equal(341, remessa.Cabecalho.CodigoDoBanco);
      // Header values derive from contaPagadora: the CNPJ loses its punctuation, agency "15007"
      // becomes 1500 and account "0123456" becomes 12345, each losing its last digit, and the
      // stored file counter 41 advances to 42.
      Assert.Equal("12345678000195", remessa.Cabecalho.InscricaoDaEmpresa);
      Assert.Equal(1500, remessa.Cabecalho.CodigoDaAgencia);
      Assert.Equal(12345L, remessa.Cabecalho.NumeroDaContaCorrente);
      Assert.Equal(42, remessa.Cabecalho.NumeroDoArquivo);

      var proprio = remessa.LoteDeDepositosProprioBanco;
      Assert.Equal(new[] { 1, 1 }, new[] { proprio.Cabecalho.CodigoDoLote, proprio.Cabecalho.FormaDePagamento });
      // Items 501 and 502 both pay supplier 1 at the paying bank and merge into one deposit of
      // 1000 + 250.5 = 1250.5, whose payer document is authorization/supplier, 77/1.
      var deposito = Assert.Single(proprio.Depositos);
      Assert.Equal(1250.5M, deposito.SegmentoA.ValorDoPagamento);
      Assert.Equal("77/1", deposito.SegmentoA.NumeroDoDocumentoDoPagador);
      Assert.Equal("REA", deposito.SegmentoA.TipoDeMoeda);
      Assert.Equal(0, deposito.SegmentoA.CodigoDaCamaraCentralizadora);
      Assert.Equal(new[] { 1, 2 }, new[] { deposito.SegmentoA.NumeroDoRegistro, deposito.SegmentoB.NumeroDoRegistro });
      Assert.Equal("Sinop", deposito.SegmentoB.NomeDaCidade);
      // The batch count of 4 is its header, segments A and B of the single deposit, and its
      // trailer.
      Assert.Equal(new object[] { 4, 1250.5M }, new object[] { proprio.Rodape.QuantidadeDeRegistros, proprio.Rodape.ValorDosPagamentos });

      // Supplier 2's deposit goes to another bank, so it forms batch 2, with the favoured bank
      // code taken from Bradesco's "237".
      var ted = remessa.LoteDeTed;
      Assert.Equal(new[] { 2, 41 }, new[] { ted.Cabecalho.CodigoDoLote, ted.Cabecalho.FormaDePagamento });
      Assert.Equal(237, ted.Depositos.Single().SegmentoA.CodigoDoBancoFavorecido);
      Assert.Equal(18, ted.Depositos.Single().SegmentoA.CodigoDaCamaraCentralizadora);

      // Item 504 belongs to the Bradesco supplier yet lands in the first title batch and 505 in
      // the second, so the title split does not follow the supplier's bank; these batches are
      // numbered 3 and 4, after the two deposit batches.
      Assert.Equal(new[] { 3, 4 }, remessa.LotesDeTitulos.Select(l => l.Cabecalho.CodigoDoLote));
      Assert.Equal(new[] { 30, 31 }, remessa.LotesDeTitulos.Select(l => l.Cabecalho.FormaDePagamento));
      var boleto = remessa.LotesDeTitulos[0].TitulosEmCobranca.Single();
      Assert.Equal(new object[] { "J", "77/504", 80M, 4 }, new object[] { boleto.Segmento, boleto.SeuNumero, boleto.ValorDoPagamento, remessa.LotesDeTitulos[0].Rodape.QuantidadeDeRegistros });

      Assert.Equal(4, remessa.Rodape.QuantidadeDeLotes);
      // The file total adds every batch's records plus two for the file-level header and trailer,
      // and the batch amounts together must equal the authorized total.
      Assert.Equal(proprio.Rodape.QuantidadeDeRegistros + ted.Rodape.QuantidadeDeRegistros + remessa.LotesDeTitulos.Sum(l => l.Rodape.QuantidadeDeRegistros) + 2, remessa.Rodape.QuantidadeDeRegistros);
      Assert.Equal(pagamentos.ValorAutorizado, remessa.LotesDeTitulos.Sum(l => l.Rodape.ValorDosPagamentos) + proprio.Rodape.ValorDosPagamentos + ted.Rodape.ValorDosPagamentos);
      // With no Pix items the Pix batch stays null.
      Assert.Null(remessa.LoteDePixComChave);
    }

    [Fact]
    public void BuildRemessa_de_pix_numera_os_segmentos_em_sequencia_e_usa_os_dados_bancarios_sem_chave_no_santander()
    {
      var santander = new BancoBO { Codigo = "033", Nome = "Santander" };
      // Only the part before the semicolon survives as the key, with punctuation stripped, giving
      // "98765432000110"; supplier 2's phone key keeps only its digits, "5566999990000".
      fornecedor(1, "Agro Insumos", itau, "98.765.432/0001-10;outra@chave.com");
      fornecedor(2, "Cooperativa Sul", itau, "+55 (66) 99999-0000", "01");
      // Supplier 3 has no Pix key, so its transfer goes to the keyless batch.
      fornecedor(3, "José da Silva", bradesco);
      // Stubbed to 30, the value the keyless batch reports as its payment type for the item whose
      // origin is set to "Folha Pgto".
      repositorio.ParametrosDeSistema.ValorDeParametroAsInt("CODIGO_CNAB_TIPO_DE_PAGAMENTO_SALARIOS").Returns(30);
      var conta = contaPagadora(santander);
      var pix = item(601, 3, "Pix", 40M);
      pix.ContaAPagar.Origem = "Folha Pgto";
      var pagamentos = autorizacao(conta, item(602, 1, "Pix", 100M), item(603, 2, "Pix", 60M), pix);

      var remessa = new RemessaDePagamentosBuilder(repositorio).BuildRemessa(conta, pagamentos);

      var comChave = remessa.LoteDePixComChave;
      Assert.Equal(new[] { 1, 45, 20 }, new[] { comChave.Cabecalho.CodigoDoLote, comChave.Cabecalho.FormaDePagamento, comChave.Cabecalho.TipoDePagamento });
      // Segment numbers run on across transfers within the batch: A1 and B2 for the first, A3 and
      // B4 for the second.
      Assert.Equal(new[] { 1, 2, 3, 4 }, comChave.Transferencias.SelectMany(t => new[] { t.SegmentoA.NumeroDoRegistro, t.SegmentoB.NumeroDoRegistro }));
      Assert.Equal(new[] { "98765432000110", "5566999990000" }, comChave.Transferencias.Select(t => t.SegmentoB.ChavePix));
      Assert.Equal(9, comChave.Transferencias[0].SegmentoA.CodigoDaCamaraCentralizadora);

      var semChave = remessa.LoteDePixSemChave;
      Assert.Equal(new[] { 2, 30 }, new[] { semChave.Cabecalho.CodigoDoLote, semChave.Cabecalho.TipoDePagamento });
      var transferencia = semChave.Transferencias.Single();
      Assert.Equal(new[] { "05", "03", "03" }, new[] { transferencia.SegmentoB.TipoDeChave, transferencia.SegmentoB.ChavePix, transferencia.SegmentoA.TipoDeTransferencia });
      // Again 4 records: header, segments A and B, trailer; only the two Pix batches exist, hence
      // 2 lots.
      Assert.Equal(4, semChave.Rodape.QuantidadeDeRegistros);
      Assert.Equal(2, remessa.Rodape.QuantidadeDeLotes);
    }

    [Fact]
    public void BuildRemessa_recusa_o_que_nao_pode_ir_ao_banco()
    {
      fornecedor(1, "Agro Insumos", itau);
      fornecedor(2, "Sem Conta");
      fornecedor(3, "Pix Sem Tipo", itau, "chave-aleatoria", tipoDeChave: null);
      var construtor = new RemessaDePagamentosBuilder(repositorio);
      // Runs the builder on a newly built authorization and returns the message of the plain
      // Exception it must throw.
      string erro(ContaCorrenteBO conta, params AutorizacaoDePagamentoBO.Item[] itens) =>
        Assert.Throws<Exception>(() => construtor.BuildRemessa(conta, autorizacao(conta, itens))).Message;

      // A Bradesco paying account is refused whatever the items.
      Assert.Equal("Ainda não há suporte a geração de arquivos de pagamentos para o banco Bradesco!", erro(contaPagadora(bradesco), item(1, 1, "Depósito", 1M)));
      // An authorization with no items is refused.
      Assert.Equal("Não há títulos para compor a remessa!", erro(contaPagadora(itau)));
      Assert.StartsWith("A autorização possui títulos com forma de cobrança incompatível", erro(contaPagadora(itau), item(1, 1, "Cheque", 1M)));
      // Mixing Pix with deposits in one authorization is refused.
      Assert.StartsWith("Para esta operação as transferências Pix devem compor uma autorização à parte", erro(contaPagadora(itau), item(1, 1, "Depósito", 1M), item(2, 3, "Pix", 1M)));
      var semSede = contaPagadora(itau);
      semSede.Empresa.EnderecoDaSede = null;
      Assert.Equal("Endereço da sede da empresa pagadora não cadastrado!", erro(semSede, item(1, 1, "Depósito", 1M)));
      // Bank code "001" passes the unsupported-bank check but needs an agreement code that
      // contaPagadora never fills in.
      Assert.Equal("Código do convênio não informado no cadastro da conta corrente!", erro(contaPagadora(new BancoBO { Codigo = "001" }), item(1, 1, "Depósito", 1M)));
      // Supplier 2 has no bank account, which fails deposits and Pix alike.
      Assert.Equal("O fornecedor Sem Conta não possui conta corrente cadastrada!", erro(contaPagadora(itau), item(1, 2, "Depósito", 1M)));
      Assert.Equal("O fornecedor Sem Conta não possui conta corrente cadastrada!", erro(contaPagadora(itau), item(1, 2, "Pix", 1M)));
      Assert.Equal("Tipo de chave pix não informada para o fornecedor Pix Sem Tipo!", erro(contaPagadora(itau), item(1, 3, "Pix", 1M)));
      // The title error names the payable id, here 9, not the supplier.
      Assert.Equal("Título 9 sem código de barras!", erro(contaPagadora(itau), item(9, 1, "Boleto", 1M)));
    }
  }
}
