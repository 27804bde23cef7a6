/*
 * Exercises NotaFiscalDeCompraBO against an NSubstitute repository in two ways: filling the note
 * from the integration request DTO, and running Valida. The constructor stubs stock item 50 (soja)
 * and supplier 9. Each test gets a fresh substitute and soja, because xUnit builds a new class
 * instance per test. The update test checks that header, items, ledger classifications,
 * withholdings and referenced notes are copied, and that a new note Id reaches every item. The
 * validation tests start from notaValida, break chosen fields, and expect one Exception whose
 * message lists every problem, one per line, in a fixed order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.Compras;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.Imobilizado;
using Domain.interfaces;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Compras
{
  public class NotaFiscalDeCompraTests
  {
    /// <summary>
    /// Calls nothing has stubbed return NSubstitute defaults (null, false, 0). Several expectations
    /// rest on this, such as a permission lookup that finds nothing.
    /// </summary>
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();
    /// <summary>
    /// Shared with the stub below so tests can check or change the very object the note reads. The
    /// update test expects its GTIN to survive the DTO's "SEM GTIN" while its Cest is overwritten.
    /// </summary>
    private readonly ItemDeEstoqueBO soja = new ItemDeEstoqueBO { Id = 50, Nome = "Soja", GTIN = "7890000000017", CodigoNcm = "12019000" };

    public NotaFiscalDeCompraTests()
    {
      repositorio.ItensDeEstoque.Consulta(50).Returns(soja);
      repositorio.ClientesFornecedores.Consulta(9).Returns(new ClienteFornecedorBO { Nome = "Agro Insumos", Juridica = true, Cnpj = "98765432000110" });
    }

    /// <summary>
    /// Every classification built here carries business unit 70 and cost center 12. So any null
    /// unit seen after the update comes from the note's own rules, not from the DTO.
    /// </summary>
    private static NotaFiscalDeEntradaIntegracaoRequestDTO.Classificacao credito(int conta, decimal valor) =>
      new NotaFiscalDeEntradaIntegracaoRequestDTO.Classificacao { IdContaContabil = conta, Valor = valor, IdUnidadeDeNegocio = 70, IdCentroDeCustos = 12 };

    [Fact]
    public void Atualiza_pela_integracao_copia_cabecalho_itens_classificacoes_retencoes_e_notas_referenciadas()
    {
      // With this parameter false, the update test expects the discount classification to lose its
      // business unit while the bonification keeps 70.
      repositorio.ParametrosDeSistema.ValorDeParametroAsBool("CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO").Returns(false);
      var nota = new NotaFiscalDeCompraBO { Repositorio = repositorio };
      // An item already on the note. The assertion on item ids expects only 1 and 2 afterwards, so
      // Atualiza must replace the items rather than append to them.
      nota.AdicionaItem(new NotaFiscalDeCompraBO.Item { Especificacoes = "item antigo" });
      var dto = new NotaFiscalDeEntradaIntegracaoRequestDTO
      {
        IdNota = 810, NumeroNotaFiscal = 4521, SerieNotaFiscal = "1", ChaveDeAcesso = "5126...", IdEmpresa = 2, IdFornecedor = 9, IdTipoDeEntrada = 1, IdAnoAgricola = 26,
        DataDeEmissao = new DateTime(2026, 12, 1), DataDeEntrada = new DateTime(2026, 12, 3), DataDeVencimento = new DateTime(2027, 1, 3), ValorLiquido = 1900M, ValorDoDesconto = 100M,
        CreditoDoDesconto = credito(3501, 100M), CreditoDaBonificacao = credito(3502, 40M),
        Itens =
        {
          new NotaFiscalDeEntradaIntegracaoRequestDTO.ItemDTO
          {
            // IdItem here becomes the note item's Id. The item's IdItem is expected to come from
            // IdItemDeEstoque (50) instead.
            IdItem = 1, Destino = "Estoque", IdLocalDeArmazenagem = 9,
            ProdutoOuServico = new NotaFiscalDeEntradaIntegracaoRequestDTO.ProdutoOuServicoDTO
            {
              IdItemDeEstoque = 50, Discriminacao = "SOJA EM GRAOS", IdUnidade = 1, Quantidade = 1000M, ValorLiquido = 1500M, CodigoNcmDoProduto = "12019000", GTINDoProduto = "SEM GTIN",
              Cest = "0100100", MesDeReferencia = new NotaFiscalDeEntradaIntegracaoRequestDTO.MesDeReferenciaDTO { Mes = 11, Ano = 2026 }
            },
            OrdemDeCompra = new NotaFiscalDeEntradaIntegracaoRequestDTO.OrdemDeCompraDTO { IdItemDaOrdem = 71, NumeroDoPedido = "PC-55", ValorUnitarioMedio = 1.5M },
            Icms = new NotaFiscalDeEntradaIntegracaoRequestDTO.TributoDTO { Aliquota = 12M, ValorBaseDeCalculo = 1500M, ValorDoTributo = 180M, Cst = "000" },
            CreditosFiscais = new NotaFiscalDeEntradaIntegracaoRequestDTO.CreditosFiscaisDTO { GeraCreditoIcms = true },
            ClassificacaoFiscalDeEntrada = new NotaFiscalDeEntradaIntegracaoRequestDTO.ClassificacaoFiscalDTO { Cfop = "1102", CstIcms = "090" },
            Debitos = new List<NotaFiscalDeEntradaIntegracaoRequestDTO.Classificacao> { credito(1130, 1500M) }
          },
          new NotaFiscalDeEntradaIntegracaoRequestDTO.ItemDTO
          {
            IdItem = 2, Destino = "Consumo",
            ProdutoOuServico = new NotaFiscalDeEntradaIntegracaoRequestDTO.ProdutoOuServicoDTO { Discriminacao = "REVISAO DO TRATOR", IdUnidade = 5, Quantidade = 1M, ValorLiquido = 500M },
            Pis = new NotaFiscalDeEntradaIntegracaoRequestDTO.TributoDTO { Aliquota = 1.65M, ValorDoTributo = 8.25M, Cst = "50" },
            ManutencaoDeImobilizado = new NotaFiscalDeEntradaIntegracaoRequestDTO.ManutencaoDTO { IdItemDeImobilizado = 200, Especialidade = "Mecânica", LeituraHorimetro = 1520 }
          }
        },
        Retencoes = new List<NotaFiscalDeEntradaIntegracaoRequestDTO.RetencaoDTO>
        {
          new NotaFiscalDeEntradaIntegracaoRequestDTO.RetencaoDTO { NomeDoImposto = "IRRF", Percentagem = 1.5M, ValorDaBaseDeCalculo = 500M, ValorDaRetencao = 7.5M },
          new NotaFiscalDeEntradaIntegracaoRequestDTO.RetencaoDTO { NomeDoImposto = "CSRF", Percentagem = 4.65M, ValorDaBaseDeCalculo = 500M, ValorDaRetencao = 23.25M }
        },
        NotasReferenciadas = new List<NotaFiscalDeEntradaIntegracaoRequestDTO.NotaReferenciadaDTO> { new NotaFiscalDeEntradaIntegracaoRequestDTO.NotaReferenciadaDTO { IdNotaDeSaidaReferenciada = 300 } }
      };

      nota.Atualiza(dto);

      // The note Id is expected to come from IdNota (810).
      Assert.Equal(new object[] { 810, 4521, 2, 9, 1900M, "5126..." }, new object[] { nota.Id, nota.NumeroNotaFiscal, nota.IdEmpresa, nota.IdFornecedor, nota.ValorLiquido, nota.ChaveDeAcesso });
      var desconto = nota.ClassificacaoContabilDoDesconto.Itens.Single();
      // Discount keeps account 3501 and 100 but has a null unit. The bonification below keeps unit
      // 70.
      Assert.Equal(new object[] { 3501, 100M, null }, new object[] { desconto.IdContaContabil, desconto.Valor, desconto.IdUnidadeDeNegocio });
      var bonificacao = nota.ClassificacaoContabilDaBonificacao.Itens.Single();
      Assert.Equal(new object[] { 3502, 40M, 70 }, new object[] { bonificacao.IdContaContabil, bonificacao.Valor, bonificacao.IdUnidadeDeNegocio });

      Assert.Equal(new[] { 1, 2 }, nota.Itens.Select(i => i.Id));
      var primeiro = nota.Itens[0];
      // The two CSTs go to different fields: Icms.Cst "000" to CstIcmsOrigem, and
      // ClassificacaoFiscalDeEntrada.CstIcms "090" to CstIcmsDestino. The month of reference is
      // copied as 11/2026.
      Assert.Equal(new object[] { 810, 50, 71, "PC-55", 1.5M, 12M, 180M, "000", true, "1102", "090", 11, 2026 },
        new object[] { primeiro.IdNota, primeiro.IdItem, primeiro.IdItemDeOrdemDeCompra, primeiro.NumeroDoPedido, primeiro.ValorUnitarioMedioDaOrdemDeCompra, primeiro.AliquotaIcms, primeiro.ValorIcms, primeiro.CstIcmsOrigem, primeiro.GeraCreditoIcms, primeiro.CfopEntrada, primeiro.CstIcmsDestino, primeiro.MesDeReferencia.Mes, primeiro.MesDeReferencia.Ano });
      // The item's debit classification is expected to carry no supplier (IdClienteFornecedor 0).
      Assert.Equal(new object[] { 1130, 1500M, 0 }, new object[] { primeiro.ClassificacaoContabil.Itens.Single().IdContaContabil, primeiro.ClassificacaoContabil.Itens.Single().Valor, primeiro.ClassificacaoContabil.Itens.Single().IdClienteFornecedor });
      // Checks the shared stock item itself. GTIN is unchanged and Cest is taken from the DTO.
      Assert.Equal(new object[] { "7890000000017", "0100100" }, new object[] { soja.GTIN, soja.Cest });
      var segundo = nota.Itens[1];
      // The second item has no IdItemDeEstoque, so no stock item is loaded. Its maintenance data
      // and PIS value are copied.
      Assert.Equal(new object[] { 200, "Mecânica", 1520, 8.25M, null }, new object[] { segundo.IdItemDeImobilizado, segundo.Especialidade, segundo.LeituraHorimetro, segundo.ValorPis, segundo.ItemDeEstoque });
      // The maintenance list holds the same item object, not a copy.
      Assert.Same(segundo, nota.ManutencoesDeAtivoFixo.Single());

      // Percentages and values add up: 1.5 + 4.65 = 6.15 and 7.5 + 23.25 = 30.75. The base stays
      // 500 rather than 1000.
      Assert.Equal(new[] { 6.15M, 500M, 30.75M }, new[] { nota.Retencoes.PercentagemTotal, nota.Retencoes.ValorDaBaseDeCalculo, nota.Retencoes.ValorTotal });
      Assert.Equal(new[] { "IRRF", "CSRF" }, nota.Retencoes.Itens.Select(r => r.NomeDoImposto));
      Assert.Equal(300, nota.NotasReferenciadas.Single().IdNotaDeSaidaReferenciada);

      // Setting the note Id afterwards must be pushed down to each item's IdNota.
      nota.Id = 811;
      Assert.All(nota.Itens, i => Assert.Equal(811, i.IdNota));
    }

    /// <summary>
    /// Builds a minimal item linked to an order item, with a quantity, unit and CFOP.
    /// </summary>
    private static NotaFiscalDeEntradaIntegracaoRequestDTO.ItemDTO itemDaOrdem(int idItemDaOrdem, decimal quantidade, int unidade, string cfop) => new NotaFiscalDeEntradaIntegracaoRequestDTO.ItemDTO
    {
      ProdutoOuServico = new NotaFiscalDeEntradaIntegracaoRequestDTO.ProdutoOuServicoDTO { Quantidade = quantidade, IdUnidade = unidade },
      OrdemDeCompra = new NotaFiscalDeEntradaIntegracaoRequestDTO.OrdemDeCompraDTO { IdItemDaOrdem = idItemDaOrdem },
      ClassificacaoFiscalDeEntrada = new NotaFiscalDeEntradaIntegracaoRequestDTO.ClassificacaoFiscalDTO { Cfop = cfop }
    };

    /// <summary>
    /// Builds a note that passes validation with the right stubs. Both order items 71 and 72
    /// resolve to order 55. Emission, entry and due dates sit before and after today, so they keep
    /// passing whenever the suite runs. The second item is a maintenance of asset 200 with hour
    /// meter reading 1520.
    /// </summary>
    private NotaFiscalDeCompraBO notaValida()
    {
      repositorio.OrdensDeCompras.ConsultaIdDaOrdemDoItem(Arg.Is<int>(id => id == 71 || id == 72)).Returns(55);
      var manutencao = itemDaOrdem(72, 1M, 5, "1933");
      manutencao.ManutencaoDeImobilizado = new NotaFiscalDeEntradaIntegracaoRequestDTO.ManutencaoDTO { IdItemDeImobilizado = 200, LeituraHorimetro = 1520 };
      var nota = new NotaFiscalDeCompraBO { Repositorio = repositorio };
      nota.Atualiza(new NotaFiscalDeEntradaIntegracaoRequestDTO
      {
        NumeroNotaFiscal = 4521, SerieNotaFiscal = "1", IdTipoDeEntrada = 1, IdFornecedor = 9, IdEmpresa = 2, IdAnoAgricola = 26, ValorLiquido = 1000M, IdUnidadeDeNegocio = 70,
        DataDeEmissao = DateTime.Today.AddDays(-2), DataDeEntrada = DateTime.Today.AddDays(-1), DataDeVencimento = DateTime.Today.AddDays(30),
        Itens = { itemDaOrdem(71, 10M, 1, "1102"), manutencao }
      });
      return nota;
    }

    /// <summary>
    /// Stubs each named system parameter to return the same boolean.
    /// </summary>
    private void parametros(bool valor, params string[] nomes)
    {
      foreach (var nome in nomes) repositorio.ParametrosDeSistema.ValorDeParametroAsBool(nome).Returns(valor);
    }

    [Fact]
    public void Valida_aceita_a_nota_correta_com_ordem_de_fornecedor_da_mesma_raiz_de_cnpj()
    {
      // Order 55 belongs to supplier 10, not 9. The two CNPJs 98765432000110 and 98765432000209
      // share the root 98765432, and PERMITIR_VINCULACAO_DE_OC_PELA_RAIZ_DO_CNPJ is on, so the
      // link is accepted.
      parametros(true, "CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO", "BLOQUEAR_FORNECEDORES_SEM_CNPJ_CPF", "VALIDAR_NOTA_CONTRA_ORDEM_DE_COMPRA", "PERMITIR_VINCULACAO_DE_OC_PELA_RAIZ_DO_CNPJ", "HORIMETRO_OBRIGATORIO_MANUTENCOES");
      repositorio.ClientesFornecedores.Consulta(10).Returns(new ClienteFornecedorBO { Juridica = true, Cnpj = "98765432000209" });
      var ordens = new List<OrdemDeCompraBO> { new OrdemDeCompraBO { Id = 55, IdFornecedor = 10 } };
      // Matches only a sequence holding the single id 55, although both items point to that order.
      repositorio.OrdensDeCompras.ListaOrdens(Arg.Is<IEnumerable<int>>(ids => ids.Single() == 55)).Returns(ordens);
      // When the note hands the orders to Associa, this gives each one the repository, as a real
      // repository would.
      repositorio.When(r => r.Associa(ordens)).Do(_ => ordens.ForEach(o => o.Repositorio = repositorio));
      var historico = new HistoricoDeHorimetroOdometroBO { Item = new ItemDeImobilizadoBO { Id = 200 } };
      // A reading of 1500 ten days ago is below the note's 1520, so the first Valida passes.
      historico.Leituras.Add(new HistoricoDeHorimetroOdometroBO.Leitura { Data = DateTime.Today.AddDays(-10), Valor = 1500 });
      repositorio.HistoricosDeHorimetrosOdometros.ListaHistoricos(Arg.Any<IEnumerable<int>>()).Returns(new List<HistoricoDeHorimetroOdometroBO> { historico });

      notaValida().Valida();

      // A reading of 1510 dated today is later than the note's dates but lower than 1520. The
      // note's reading then counts as too high.
      historico.Leituras.Add(new HistoricoDeHorimetroOdometroBO.Leitura { Data = DateTime.Today, Valor = 1510 });
      Assert.Equal($"A leitura 1520 do horímetro/odômetro do item 200 é maior que a de {DateTime.Today:dd/MM/yyyy} (1510)!", Assert.Throws<Exception>(() => notaValida().Valida()).Message.Trim());
    }

    [Fact]
    public void Valida_lista_numa_so_excecao_os_problemas_do_cabecalho_dos_itens_da_pesagem_e_da_ordem()
    {
      // VALIDAR_NOTA_CONTRA_ORDEM_DE_COMPRA and the CNPJ-root parameter stay false here. Even so,
      // the order's supplier mismatch is reported.
      parametros(true, "CLASSIFICAR_TITULOS_POR_UNIDADE_DE_NEGOCIO", "BLOQUEAR_FORNECEDORES_SEM_CNPJ_CPF", "HORIMETRO_OBRIGATORIO_MANUTENCOES");
      repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL").Returns("Agrícola");
      // Only the session profile is stubbed. Any permission lookup for profile 3 returns null.
      repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { IdPerfil = 3 });
      repositorio.ClientesFornecedores.Consulta(9).Returns(new ClienteFornecedorBO { Nome = "Sem Documento" });
      repositorio.OrdensDeCompras.ListaOrdens(Arg.Any<IEnumerable<int>>()).Returns(new List<OrdemDeCompraBO> { new OrdemDeCompraBO { Id = 55, IdFornecedor = 10 } });
      var historico = new HistoricoDeHorimetroOdometroBO { Item = new ItemDeImobilizadoBO { Id = 200 } };
      // Dated 1800-01-01, just before the broken entry date 1800-01-02. Its value 2000 makes the
      // note's 1520 too low.
      historico.Leituras.Add(new HistoricoDeHorimetroOdometroBO.Leitura { Data = new DateTime(1800, 1, 1), Valor = 2000 });
      repositorio.HistoricosDeHorimetrosOdometros.ListaHistoricos(Arg.Any<IEnumerable<int>>()).Returns(new List<HistoricoDeHorimetroOdometroBO> { historico });
      // Changes the shared soja for this test only. Item 0 is pointed at stock item 50 below,
      // which brings in the weighing error.
      soja.PesagemObrigatoria = true;
      var nota = notaValida();
      // Each change maps to one expected line. For example, emission tomorrow gives both "no
      // futuro" and a due date (today) below emission. Entry in 1800 gives "Data de entrada
      // inválida!". Type 3 asks for a debit note number and conflicts with orders.
      nota.DataDeEmissao = DateTime.Today.AddDays(1);
      nota.DataDeEntrada = new DateTime(1800, 1, 2);
      nota.DataDeVencimento = DateTime.Today;
      nota.NumeroNotaFiscal = 0;
      nota.IdTipoDeEntrada = 3;
      nota.IdEmpresa = null;
      nota.IdAnoAgricola = 0;
      nota.ValorLiquido = 0M;
      nota.IdUnidadeDeNegocio = null;
      nota.Itens[0].Quantidade = 0M;
      nota.Itens[0].CfopEntrada = null;
      nota.Itens[0].IdItem = 50;

      // Splits on Environment.NewLine and drops empty entries, so one message yields one entry per
      // problem.
      var linhas = Assert.Throws<Exception>(() => nota.Valida()).Message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

      // Header problems come first, then item problems prefixed "Item 1:", then weighing, order
      // and hour meter problems. With VERTICAL "Agrícola", a zero IdAnoAgricola reads "Ano
      // agrícola".
      Assert.Equal(new[]
      {
        "Data de entrada inválida!", "A data de emissão está no futuro!", "Vencimento inferior à data de emissão!", "É necessário informar o número e série da nota fiscal!",
        "O fornecedor não possui CNPJ/CPF!", "Destinatário não informado!", "Ano agrícola não informado!", "O valor total da nota não pode ser zero!", "Unidade de negócio não informada!",
        "Número da nota de débito não informado!", "Item 1: A quantidade deve ser maior que zero!", "Item 1: CFOP de entrada não informado!", "A pesagem de Soja é obrigatória!",
        "O tipo de entrada informado não é compatível com ordens de compras!", "A ordem de compra 55 não é do fornecedor emitente da nota fiscal!",
        "A leitura 1520 do horímetro/odômetro do item 200 é menor que a de 01/01/1800 (2000)!"
      }, linhas);
    }

    [Fact]
    public void Valida_cobra_tipo_fornecedor_ano_de_competencia_e_ordem_de_compra_quando_faltam()
    {
      parametros(true, "VALIDAR_NOTA_CONTRA_ORDEM_DE_COMPRA");
      // Under "Pecuária" the same zero IdAnoAgricola gives "Ano de competência não cadastrado!"
      // instead of the agricultural wording.
      repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL").Returns("Pecuária");
      repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { IdPerfil = 3 });
      var nota = notaValida();
      nota.DataDeEmissao = new DateTime(1800, 1, 1);
      // Due one day before entry. With emission in 1800 also invalid, the message names the entry
      // date this time, not the emission date.
      nota.DataDeVencimento = nota.DataDeEntrada.AddDays(-1);
      nota.IdFornecedor = 0;
      nota.IdAnoAgricola = 0;
      nota.Itens.ForEach(i => i.IdItemDeOrdemDeCompra = null);
      // Grants profile 3 functionality 1122. The first expected list still contains "Ordem de
      // compra não informada!".
      repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(3, 1122).Returns(new PermissaoPorFuncionalidadeBO());

      var linhas = Assert.Throws<Exception>(() => nota.Valida()).Message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
      Assert.Equal(new[] { "Data de emissão inválida!", "Vencimento inferior à data de entrada!", "Fornecedor não informado!", "Ano de competência não cadastrado!", "Ordem de compra não informada!" }, linhas);

      // With SituacaoDeCompraSemOrdem at 1, the missing-order line disappears. Clearing the entry
      // type adds "Tipo de entrada não informado!" ahead of the supplier line.
      nota.SituacaoDeCompraSemOrdem = 1;
      nota.IdTipoDeEntrada = 0;
      linhas = Assert.Throws<Exception>(() => nota.Valida()).Message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
      Assert.Equal(new[] { "Data de emissão inválida!", "Vencimento inferior à data de entrada!", "Tipo de entrada não informado!", "Fornecedor não informado!", "Ano de competência não cadastrado!" }, linhas);
    }
  }
}
