/*
 * Tests NotaFiscalDeSaidaBO, the outgoing invoice, against an NSubstitute repository. The
 * constructor sets that repository up with units, one stock item, a natureza de operação, a
 * client, a session user and a storage location. The tests cover rebuilding parcels from a
 * proposal and spreading the order-versus-invoice difference. They also cover recording NF-e
 * events and cancellation, validation that gathers every problem into one exception, stock
 * outflows and inflows with unit conversion and moving-average cost, CMV posting rules, and
 * per-item and total tax figures. Helper methods build an invoice with id 300 and net value 1000,
 * plus its items and parcels, with fixed defaults so each test changes only what it checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.Agricultura;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Vendas;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Vendas
{
  public class NotaFiscalDeSaidaTests
  {
    /// <summary>
    /// xUnit creates a new instance of the test class for each test. This substitute, the setups
    /// below and any change to soja therefore never carry over from one test to another.
    /// </summary>
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();
    /// <summary>
    /// The bag is 60 kg: Multiplo and FatorDeConversaoParaKg are both 60 over base unit 1 (the
    /// kilogram). The litre has no base unit, which makes it incompatible with KG in the error
    /// tests.
    /// </summary>
    private readonly UnidadeDeMedidaBO saca = new UnidadeDeMedidaBO { Id = 2, Abreviatura = "SC", Multiplo = 60M, IdUnidadeBasica = 1, FatorDeConversaoParaKg = 60M };
    private readonly UnidadeDeMedidaBO quilo = new UnidadeDeMedidaBO { Id = 1, Abreviatura = "KG", Multiplo = 1M };
    private readonly UnidadeDeMedidaBO litro = new UnidadeDeMedidaBO { Id = 3, Abreviatura = "L", Multiplo = 1M };
    private readonly ItemDeEstoqueBO soja;

    public NotaFiscalDeSaidaTests()
    {
      // Each unit is registered under its id so conversions can look it up, and the list call
      // returns all three.
      foreach (var unidade in new[] { saca, quilo, litro }) repositorio.UnidadesDeMedida.ConsultaUnidade(unidade.Id).Returns(unidade);
      repositorio.UnidadesDeMedida.ListaUnidades().Returns(new List<UnidadeDeMedidaBO> { saca, quilo, litro });
      // Soja is item 50, kept in KG and in stock group 5. That group's stock account, 1130, is
      // credited in the CMV posting test.
      soja = new ItemDeEstoqueBO { Id = 50, IdUnidade = 1, Repositorio = repositorio, GrupoDeEstoque = new GrupoDeEstoqueBO { Id = 5, IdContaContabil = 1130 } };
      repositorio.ItensDeEstoque.Consulta(50).Returns(soja);
      // The natureza description ends in a space, and the series set in the helper is "1 ". The
      // histórico asserted later, "NF 1520/1 VENDA DE PRODUÇÃO A ...", pins how these are joined.
      repositorio.NaturezasDeOperacao.Consulta(1).Returns(new NaturezaDeOperacaoBO { Descricao = "VENDA DE PRODUÇÃO " });
      repositorio.ClientesFornecedores.Consulta(8).Returns(new ClienteFornecedorBO { Nome = "Trading Grãos SA" });
      // User 4 shows up as IdUsuario on the generated stock movements.
      repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { Id = 4 });
      // Location 9 belongs to business unit 70. That unit is expected on the parcels and on most
      // CMV debits.
      repositorio.LocaisDeArmazenagem.ConsultaLocal(9).Returns(new LocalDeArmazenagemBO { Id = 9, IdUnidadeDeNegocio = 70 });
      repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL").Returns("Agrícola");
    }

    private NotaFiscalDeSaidaBO nota(params NotaFiscalDeSaidaBO.Item[] itens)
    {
      // DataDeSaida carries a time of 15:00, but the stock outflow asserts only its date.
      var nota = new NotaFiscalDeSaidaBO
      {
        Id = 300, Repositorio = repositorio, NumeroNotaFiscal = "1520", SerieNotaFiscal = "1 ", IdNaturezaDeOperacao = 1, IdCliente = 8, IdEmpresa = 2,
        IdAnoAgricola = 26, IdInscricaoEstadual = 6, DataDeEmissao = DateTime.Today, DataDeSaida = new DateTime(2026, 12, 10, 15, 0, 0), ValorLiquido = 1000M
      };
      foreach (var item in itens) nota.AdicionaItem(item);
      return nota;
    }

    /// <summary>
    /// The defaults describe 10 bags of soja at location 9 worth 1000, matching the invoice's
    /// ValorLiquido. Named arguments override one field at a time.
    /// </summary>
    private static NotaFiscalDeSaidaBO.Item item(decimal quantidade = 10M, int? unidade = 2, int? idItem = 50, int? local = 9) =>
      new NotaFiscalDeSaidaBO.Item { IdItem = idItem, Especificacoes = "Soja em grãos", Quantidade = quantidade, IdUnidadeDeMedida = unidade, IdLocalDeArmazenagem = local, ValorTotal = 1000M, ValorLiquido = 1000M };

    /// <summary>
    /// Existing parcels fall due in January 2027, on the day given by the parcel number.
    /// </summary>
    private static NotaFiscalDeSaidaBO.Duplicata duplicata(int idContaAReceber, decimal valor, int parcela) =>
      new NotaFiscalDeSaidaBO.Duplicata { IdContaAReceber = idContaAReceber, ValorPrincipal = valor, NumeroParcela = parcela, DataVencimento = new DateTime(2027, 1, parcela) };

    /// <summary>
    /// Proposed parcels fall due in February, and id 0 marks a parcel that has no existing account
    /// receivable.
    /// </summary>
    private static AlteracaoDeDuplicatasDTO.DuplicataDTO proposta(int id, decimal valor, int parcela) =>
      new AlteracaoDeDuplicatasDTO.DuplicataDTO { Id = id, Valor = valor, NumeroParcela = parcela, DataVencimento = new DateTime(2027, 2, parcela) };

    [Fact]
    public void AtualizaDuplicatas_troca_as_parcelas_e_reparte_a_diferenca_do_pedido_descontado_o_que_os_recebimentos_ja_levaram()
    {
      var nf = nota(item());
      // Credit coding unit 71 has mother unit 70, and the location also belongs to 70, so both
      // sources agree on the expected 70.
      nf.Itens[0].CodificacaoDoCredito = new CodificacaoContabilBO { IdUnidadeDeNegocio = 71, Repositorio = repositorio };
      repositorio.UnidadesDeNegocio.ConsultaUnidade(71).Returns(new UnidadeDeNegocioBO { IdUnidadeMae = 70 });
      nf.IsNotaFiscalFatura = true;
      nf.IdPedido = 12;
      // The order totals 1100 against an invoice of 1000, leaving a difference of 100 to spread as
      // acréscimos.
      repositorio.PedidosDeVenda.Consulta(12).Returns(new PedidoDeVendaBO { ValorTotal = 1100M });
      var mantida = duplicata(41, 500M, 1);
      nf.AdicionaDuplicata(mantida);
      nf.AdicionaDuplicata(duplicata(42, 500M, 2));
      // Only account 41 is kept, so receipts are asked for that id alone. Those receipts already
      // took 10 in acréscimos.
      repositorio.RecebimentosDeTitulos.ListaRecebimentosDosTitulos(Arg.Is<IEnumerable<int>>(ids => ids.Single() == 41))
        .Returns(new List<RecebimentoDeTituloBO> { new RecebimentoDeTituloBO { ValorDeOutrosAcrescimos = 10M } });

      // The proposal keeps 41 with 400, drops 42 and adds two new parcels of 300.
      nf.AtualizaDuplicatas(new AlteracaoDeDuplicatasDTO { DuplicatasPropostas = { proposta(41, 400M, 1), proposta(0, 300M, 2), proposta(0, 300M, 3) } });

      Assert.Equal(3, nf.Duplicatas.Count);
      // The kept parcel is updated in place rather than replaced, and parcel 42 is gone.
      Assert.Same(mantida, nf.Duplicatas[0]);
      Assert.Equal(new[] { 41, 0, 0 }, nf.Duplicatas.Select(d => d.IdContaAReceber));
      Assert.Equal(new[] { 400M, 300M, 300M }, nf.Duplicatas.Select(d => d.ValorPrincipal));
      // Worked numbers: 100 minus the 10 already received leaves 90. Split by each parcel's share
      // of 1000, 400 gets 36 and each 300 gets 27.
      Assert.Equal(new[] { 36M, 27M, 27M }, nf.Duplicatas.Select(d => d.ValorDosAcrescimosAReceber));
      // Every parcel gets the invoice id and unit 70, and no discount because the order exceeds
      // the invoice.
      Assert.All(nf.Duplicatas, d => Assert.Equal(new object[] { 300, 70, 0M }, new object[] { d.IdNota, d.IdUnidadeDeNegocio, d.ValorDosDescontosAAplicar }));

      var desconto = nota(item());
      desconto.IsNotaFiscalFatura = true;
      desconto.IdPedido = 13;
      // An order of 999.99 against 1000 produces a discount of 0.01 instead.
      repositorio.PedidosDeVenda.Consulta(13).Returns(new PedidoDeVendaBO { ValorTotal = 999.99M });
      desconto.AtualizaDuplicatas(new AlteracaoDeDuplicatasDTO { DuplicatasPropostas = { proposta(0, 400M, 1), proposta(0, 300M, 2), proposta(0, 300M, 3) } });
      // The proportional shares would be 0.004, 0.003 and 0.003. The expected values put the first
      // two at 0 and the whole 0.01 on the last parcel.
      Assert.Equal(new[] { 0M, 0M, 0.01M }, desconto.Duplicatas.Select(d => d.ValorDosDescontosAAplicar));
      // Every proposal is new, so no receipts lookup is made with an empty id list.
      repositorio.RecebimentosDeTitulos.DidNotReceive().ListaRecebimentosDosTitulos(Arg.Is<IEnumerable<int>>(ids => !ids.Any()));
    }

    [Fact]
    public void Eventos_da_NFe_registram_envio_autorizacao_rejeicao_carta_de_correcao_e_averbacao()
    {
      var nf = nota();
      var evento = new NotaFiscalDeSaidaDTO.EventoDTO { CodigoSituacao = "100", NomeEvento = "Autorizado o uso da NF-e", NumeroProtocolo = "151260000012345", ChaveDeAcesso = "5126...", ArquivoXml = "<nfeProc/>" };

      // Without a receipt number the envio is still recorded as an event (the first "000" below),
      // but SituacaoNFe stays null.
      nf.RegistraEnvioDeNFe(null, "<enviNFe/>");
      Assert.Null(nf.SituacaoNFe);
      nf.RegistraEnvioDeNFe("510000012345678", "<enviNFe/>");
      Assert.Equal(new[] { "Enviada", "510000012345678" }, new[] { nf.SituacaoNFe, nf.NumeroReciboSefaz });
      // The rejection is recorded with its code 539 and sets the situation.
      nf.RegistraRejeicaoDeNFe(new NotaFiscalDeSaidaDTO.EventoDTO { CodigoSituacao = "539", NomeEvento = "Duplicidade de NF-e", ArquivoXml = "<retorno/>" });
      Assert.Equal("Rejeitada", nf.SituacaoNFe);
      // Each of the two failing authorizations lacks either the access key or the xml. Neither
      // adds an event, as the six codes below show.
      Assert.Equal("Chave de acesso não informada!", Assert.Throws<Exception>(() => nf.RegistraAutorizacaoDeUsoDeNFe(new NotaFiscalDeSaidaDTO.EventoDTO { ArquivoXml = "<x/>" })).Message);
      Assert.Equal("O arquivo xml está vazio!", Assert.Throws<Exception>(() => nf.RegistraAutorizacaoDeUsoDeNFe(new NotaFiscalDeSaidaDTO.EventoDTO { ChaveDeAcesso = "5126" })).Message);
      nf.RegistraAutorizacaoDeUsoDeNFe(evento);
      Assert.Equal(new[] { "Autorizada", "5126...", "<nfeProc/>" }, new[] { nf.SituacaoNFe, nf.ChaveDeAcesso, nf.ArquivoXml });
      nf.RegistraCartaDeCorrecaoDeNFe(new NotaFiscalDeSaidaDTO.EventoDTO { CodigoSituacao = "135", NomeEvento = "Carta de correção registrada" });
      // The averbação event takes code 135 from CodigoManifestacao, and is returned as well as
      // appended.
      var averbacao = nf.RegistraAverbacaoDeExportacao(new ResumoNFeDTO { CodigoManifestacao = 135, DataDoRecebimento = new DateTime(2026, 12, 20), NumeroDoProtocolo = "9", TipoDeEvento = "790700", ArquivoXml = "<resEvento/>" });

      // Envio events carry "000"; every other event keeps the code of the DTO it came from.
      Assert.Equal(new[] { "000", "000", "539", "100", "135", "135" }, nf.Eventos.Select(e => e.CodigoSituacao));
      Assert.All(nf.Eventos, e => Assert.Equal(300, e.IdNota));
      // The event name is fixed, while the type and date come from the summary's TipoDeEvento and
      // DataDoRecebimento.
      Assert.Equal(new object[] { "Averbação para Exportação", "790700", new DateTime(2026, 12, 20) }, new object[] { averbacao.NomeEvento, averbacao.TipoDeEvento, averbacao.DataEHora });
      Assert.Same(averbacao, nf.Eventos.Last());
    }

    [Fact]
    public void Cancelamento_solta_os_itens_e_exclui_movimentos_lancamentos_e_contas_a_receber_sem_recebimento()
    {
      var nf = nota(item());
      // The links to a grain contract, a romaneio and a weighing are set so that cancellation can
      // be seen to clear them.
      nf.Itens[0].IdContratoDeVendaDeGraos = 3;
      nf.Itens[0].IdRomaneio = 4;
      nf.IdPesagem = 5;
      nf.AdicionaDuplicata(duplicata(41, 1000M, 1));
      var contas = new List<ContaAReceberBO> { new ContaAReceberBO { Id = 41 } };
      // The substitute returns this same list object on each call. Changing contas[0] below
      // therefore affects the second cancellation.
      repositorio.ContasAReceber.Lista(Arg.Any<IEnumerable<int>>()).Returns(contas);

      nf.RegistraCancelamentoDeNFe(new NotaFiscalDeSaidaDTO.EventoDTO { CodigoSituacao = "135", NomeEvento = "Cancelamento homologado" });

      Assert.Equal("Cancelada", nf.SituacaoNFe);
      Assert.Null(nf.IdPesagem);
      Assert.Equal(new int?[] { null, null }, new[] { nf.Itens[0].IdContratoDeVendaDeGraos, nf.Itens[0].IdRomaneio });
      // Stock movements are deleted once, and the postings of each of the three origins are
      // deleted once, all for id 300.
      repositorio.MovimentosDeEstoque.Received(1).ExcluiMovimentos("Nota Fiscal de Saída", 300);
      foreach (var origem in new[] { "Nota Fiscal de Saída", "Baixa de Estoque NF Saída", "Embarque Direto NF Saída" })
        repositorio.LancamentosContabeis.Received(1).Exclui(origem, 300);
      // The parcels' accounts receivable are deleted together when none of them has a received
      // value.
      repositorio.ContasAReceber.Received(1).Exclui(contas);

      contas[0].ValorRecebido = 100M;
      // With 100 already received, the cancellation is refused with this message.
      Assert.Equal("Não é possível cancelar a nota fiscal, pois existem recebimentos vinculados às parcelas!", Assert.Throws<Exception>(() => nf.RegistraCancelamentoDeNFe(new NotaFiscalDeSaidaDTO.EventoDTO())).Message);
      // Received counts every call so far. One call in total proves the refused cancellation
      // deleted no account.
      repositorio.ContasAReceber.Received(1).Exclui(Arg.Any<IEnumerable<ContaAReceberBO>>());
    }

    [Fact]
    public void Valida_aceita_a_nota_correta_e_lista_numa_so_excecao_todos_os_problemas()
    {
      // IE 6 uses automatic numbering. The first invoice passes both with a number and, after the
      // number is cleared, without one.
      repositorio.InscricoesEstaduais.Consulta(6).Returns(new InscricaoEstadualBO { IsNumeracaoAutomatica = true });
      var nf = nota(item());
      nf.IsNotaFiscalFatura = true;
      nf.AdicionaDuplicata(duplicata(0, 1000M, 1));
      nf.Valida();
      nf.NumeroNotaFiscal = null;
      nf.Valida();

      // The first item lacks quantity and unit, while the second is valid and produces no lines.
      var ruim = nota(item(quantidade: 0M, unidade: null), item());
      ruim.NumeroNotaFiscal = "15A";
      ruim.SerieNotaFiscal = " ";
      ruim.IdNaturezaDeOperacao = 0;
      ruim.DataDeEmissao = DateTime.Today.AddDays(2);
      ruim.IdEmpresa = 0;
      ruim.IdCliente = 0;
      ruim.IdAnoAgricola = null;
      ruim.IdInscricaoEstadual = null;
      ruim.IsNotaFiscalFatura = true;
      ruim.AdicionaDuplicata(duplicata(0, 600M, 1));
      // Parcel 1 (600, due 1 January) is valid and parcel 2 is empty. Together they sum to 600
      // against 1000.
      ruim.AdicionaDuplicata(new NotaFiscalDeSaidaBO.Duplicata());

      // Every problem arrives in one exception message, one per line, and empty lines are dropped
      // before comparing.
      var linhas = Assert.Throws<Exception>(() => ruim.Valida()).Message.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

      // The order is pinned: header checks first, then each invalid item and parcel under a
      // 1-based heading, then ano agrícola, IE and the parcel total. The texts are exact,
      // including their punctuation.
      Assert.Equal(new[]
      {
        "Número de nota inválido!", "Série inválida!", "Natureza da operação não informada", "Data de emissão está no futuro!",
        "Emitente não informado!", "Destinatário não informado!",
        "Item 1 inválido:", "A quantidade deve ser maior que zero!", "Unidade de medida não informada!",
        "Parcela 2 inválida:", "Data de vencimento não informada!", "O valor da parcela deve ser maior que zero!",
        "Ano agrícola não informado!", "Inscrição estadual não informada!", "Valor das parcelas difere do valor líquido da nota!"
      }, linhas);
    }

    /// <summary>
    /// A single entry of 1000 kg worth 2000 on 1 November 2026 gives an average cost of 2 per kg.
    /// The location defaults to 9.
    /// </summary>
    private FichaDeEstoqueBO ficha(int idLocal = 9) => new FichaDeEstoqueBO
    {
      IdItemDeEstoque = 50, IdLocalDeArmazenagem = idLocal,
      Itens = { new FichaDeEstoqueBO.Item { Natureza = "ENTRADA", DataReferencia = new DateTime(2026, 11, 1), QuantidadeMovimento = 1000M, ValorMovimento = 2000M } }
    };

    [Fact]
    public void GeraSaidasDeEstoque_lanca_a_saida_convertida_na_ficha_e_recalcula_o_custo()
    {
      // The second item has no location, and the two fichas cover locations 8 and 9.
      var nf = nota(item(quantidade: 10M), item(quantidade: 5M, local: null));
      var fichas = new[] { ficha(8), ficha() };

      var eventos = nf.GeraSaidasDeEstoque(fichas);

      var saida = fichas[1].Itens.Last();
      // 10 bags become 600 kg at multiple 60. The bag count and bag unit are kept as volumes,
      // while the movement itself is in KG (unit 1).
      Assert.Equal(new object[] { "SAIDA", 600M, 60M, 10M, 2, 1, 300, 4 }, new object[] { saida.Natureza, saida.QuantidadeMovimento, saida.Multiplo, saida.NumeroDeVolumes, saida.IdUnidadeDeVolume, saida.IdUnidadeDeMedida, saida.IdOrigem, saida.IdUsuario });
      Assert.Equal("NF 1520/1 VENDA DE PRODUÇÃO A Trading Grãos SA", saida.Historico);
      // The 15:00 departure time is dropped.
      Assert.Equal(new DateTime(2026, 12, 10), saida.DataReferencia);
      // The value is 600 × 2 = 1200, which leaves 400 kg in the ficha.
      Assert.Equal(new[] { 1200M, 400M }, new[] { saida.ValorMovimento, saida.SaldoQuantidade });
      // The ficha for location 8 is left untouched.
      Assert.Single(fichas[0].Itens);
      // Only one event comes back for the two items. It names the revalued outflow and carries the
      // value 1200 as JSON in Dados.
      var evento = Assert.Single(eventos);
      Assert.Equal(new object[] { "SaidaDeEstoqueRevalorizada", "Nota Fiscal de Saída", 300 }, new object[] { evento.Classe, evento.Origem, evento.IdOrigem });
      Assert.Contains("\"Valor\":1200", evento.Dados);
    }

    [Fact]
    public void GeraSaidasDeEstoque_recusa_item_sem_cadastro_unidade_incompativel_ficha_ausente_e_saldo_negativo()
    {
      // Builds a one-item invoice and returns the message of the exception GeraSaidasDeEstoque
      // throws.
      string erro(NotaFiscalDeSaidaBO.Item i, params FichaDeEstoqueBO[] fichas) => Assert.Throws<Exception>(() => nota(i).GeraSaidasDeEstoque(fichas)).Message;

      // The messages name the item by its Especificacoes text.
      Assert.Equal("Item de estoque não informado para Soja em grãos!", erro(item(idItem: null), ficha()));
      Assert.Equal("Unidade de medida não informada para Soja em grãos!", erro(item(unidade: null), ficha()));
      // The litre has no base unit, so it cannot convert to soja's KG.
      Assert.Equal("A unidade de medida L não é compatível com KG!", erro(item(unidade: 3), ficha()));
      // Only a ficha for location 8 exists, for an item stored at location 9.
      Assert.Equal("Ficha de estoque do produto 50 não encontrada!", erro(item(), ficha(8)));
      // 20 bags are 1200 kg against 1000 in stock. The date is the departure date as dd/MM/yyyy,
      // and the message continues past this prefix.
      Assert.StartsWith("Saldo negativo do item 50 no local 9 em 10/12/2026!", erro(item(quantidade: 20M), ficha()));
    }

    [Fact]
    public void Recalcula_valoriza_cada_saida_pelo_custo_medio_do_momento_e_zera_o_valor_com_o_saldo()
    {
      var ficha = new FichaDeEstoqueBO { IdItemDeEstoque = 50, IdLocalDeArmazenagem = 9 };
      FichaDeEstoqueBO.Item movimento(int dia, string natureza, decimal quantidade, decimal valor = 0M) =>
        new FichaDeEstoqueBO.Item { DataReferencia = new DateTime(2026, 11, dia), Natureza = natureza, QuantidadeMovimento = quantidade, ValorMovimento = valor };
      // The movements are added out of date order, and the last saída carries a stale value of
      // 999.
      ficha.Itens.AddRange(new[] { movimento(3, "SAIDA", 30M), movimento(1, "ENTRADA", 100M, 300M), movimento(2, "ENTRADA", 50M, 200M), movimento(4, "SAIDA", 120M, 999M) });

      var eventos = ficha.Recalcula();

      // List positions stay as added, yet the 3 November saída is valued after both entries: 150
      // kg worth 500 makes 30 kg cost 100. The 4 November saída then takes the whole remaining
      // 400.
      Assert.Equal(new[] { 100M, 400M }, new[] { ficha.Itens[0].ValorMovimento, ficha.Itens[3].ValorMovimento });
      // The average cost is rounded to four places (500 / 150 = 3.3333). After the last saída,
      // quantity and value are both zero, rather than leaving 0.004 from 120 × 3.3333.
      Assert.Equal(new[] { 3.3333M, 0M, 0M }, new[] { ficha.Itens[0].CustoMedio, ficha.Itens[3].SaldoQuantidade, ficha.Itens[3].SaldoValor });
      // Both saídas changed value (0 to 100, and 999 to 400), which gives two events.
      Assert.Equal(2, eventos.Count);
      // Recalculating a ficha that is already up to date yields no events.
      Assert.Empty(ficha.Recalcula());
    }

    [Fact]
    public void GeraEntradasEmEstoque_cria_os_movimentos_de_entrada_com_custo_medio()
    {
      // The second item is 3 KG worth 100 instead of 1000.
      var nf = nota(item(quantidade: 10M), item(quantidade: 3M, unidade: 1));
      nf.Itens[1].ValorLiquido = 100M;

      var movimentos = nf.GeraEntradasEmEstoque();

      // 10 bags become 600 kg, while the KG item keeps its 3.
      Assert.Equal(new[] { 600M, 3M }, movimentos.Select(m => m.Quantidade));
      Assert.Equal(new[] { 60M, 1M }, movimentos.Select(m => m.Multiplo));
      // The average costs are 1000 / 600 = 1.6667 and 100 / 3 = 33.3333, both rounded to four
      // places.
      Assert.Equal(new[] { 1.6667M, 33.3333M }, movimentos.Select(m => m.CustoMedio));
      // Entries use the item's ValorLiquido, its location and the session user. The histórico says
      // "DE" the client, where outflows say "A".
      Assert.Equal(new object[] { "ENTRADA", 1000M, 9, 4, "NF 1520/1 VENDA DE PRODUÇÃO DE Trading Grãos SA" }, new object[] { movimentos[0].Natureza, movimentos[0].Valor, movimentos[0].IdLocal, movimentos[0].IdUsuario, movimentos[0].Historico });
      Assert.Equal("A unidade de medida L não é compatível com KG!", Assert.Throws<Exception>(() => nota(item(unidade: 3)).GeraEntradasEmEstoque()).Message);
    }

    [Fact]
    public void ContabilizaSaidasDeEstoque_debita_o_CMV_pela_regra_pela_cultura_ou_pela_conta_geral_e_credita_o_estoque()
    {
      // Milho has a culture CMV account, 4102. Adubo has neither a culture nor a matching rule, so
      // it falls back to the general account 4100. Soja's group 5 matches the natureza rule and
      // goes to 4101.
      var milho = new ItemDeEstoqueBO { Id = 51, IdUnidade = 1, Cultura = new CulturaBO { ContaCmv = new ContaContabilBO { Id = 4102 } }, GrupoDeEstoque = new GrupoDeEstoqueBO { Id = 6, IdContaContabil = 1130 } };
      var adubo = new ItemDeEstoqueBO { Id = 52, IdUnidade = 1, GrupoDeEstoque = new GrupoDeEstoqueBO { Id = 7, IdContaContabil = 1140 } };
      repositorio.ItensDeEstoque.Consulta(51).Returns(milho);
      repositorio.ItensDeEstoque.Consulta(52).Returns(adubo);
      var natureza = new NaturezaDeOperacaoBO { Descricao = "VENDA" };
      natureza.RegrasDeContabilizacao.Add(new NaturezaDeOperacaoBO.RegraDeContabilizacaoBO { IdGrupoDeEstoque = 5, IdContaDebitoMovEstoque = 4101 });
      repositorio.NaturezasDeOperacao.Consulta(1).Returns(natureza);
      repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CMV_GERAL").Returns(new ContaContabilBO { Id = 4100 });
      // The posted values come from the invoice's stock movements (700, 300, 50), not from the
      // items' 1000.
      repositorio.MovimentosDeEstoque.ListaMovimentos("Nota Fiscal de Saída", 300).Returns(new List<MovimentoDeEstoqueBO>
      {
        new MovimentoDeEstoqueBO { IdItem = 50, Valor = 700M }, new MovimentoDeEstoqueBO { IdItem = 51, Valor = 300M }, new MovimentoDeEstoqueBO { IdItem = 52, Valor = 50M }
      });
      var nf = nota(item(), item(idItem: 52), item(idItem: 51));
      // Only the adubo item has a credit coding, with unit 72.
      nf.Itens[1].CodificacaoDoCredito = new CodificacaoContabilBO { IdUnidadeDeNegocio = 72 };

      var lancamento = nf.ContabilizaSaidasDeEstoque();

      // The total of 1050 is the sum of the movement values.
      Assert.Equal(new object[] { "Baixa de Estoque NF Saída", 300, 2, 26, 1050M }, new object[] { lancamento.Origem, lancamento.IdOrigem, lancamento.IdEmpresa, lancamento.IdAnoAgricola, lancamento.Valor });
      var partidas = lancamento.Partidas.Select(p => (p.IdContaContabil, p.IdUnidadeDeNegocios, p.ValorDebito, p.ValorCredito)).ToList();
      // Debits follow item order, each with its business unit (70 from the location, 72 from the
      // coding). Credits are grouped by stock account with no unit. Soja and milho share 1130 for
      // 700 + 300 = 1000, and adubo's 1140 gets 50.
      Assert.Equal(new[] { (4101, (int?)70, (decimal?)700M, (decimal?)null), (4100, 72, 50M, null), (4102, 70, 300M, null), (1130, null, null, 1000M), (1140, null, null, 50M) }, partidas);

      var devolucao = nota(item());
      // A devolução produces no posting at all.
      devolucao.IsDevolucao = true;
      Assert.Null(devolucao.ContabilizaSaidasDeEstoque());
    }

    [Fact]
    public void Regra_do_item_vale_antes_da_do_grupo_e_a_cultura_antes_da_conta_geral()
    {
      var milho = new ItemDeEstoqueBO { Id = 51, GrupoDeEstoque = new GrupoDeEstoqueBO { Id = 5 } };
      var natureza = new NaturezaDeOperacaoBO();
      natureza.RegrasDeContabilizacao.Add(new NaturezaDeOperacaoBO.RegraDeContabilizacaoBO { IdGrupoDeEstoque = 5, IdContaDebitoMovEstoque = 4101 });
      Assert.Equal(4101, natureza.ObtemRegraDeContabilizacao(milho).IdContaDebitoMovEstoque);
      // The item rule is added after the group rule and still wins.
      natureza.RegrasDeContabilizacao.Add(new NaturezaDeOperacaoBO.RegraDeContabilizacaoBO { IdItemDeEstoque = 51, IdContaDebitoMovEstoque = 4105 });
      Assert.Equal(4105, natureza.ObtemRegraDeContabilizacao(milho).IdContaDebitoMovEstoque);
      // An item with no group and no rule yields null rather than an exception.
      Assert.Null(natureza.ObtemRegraDeContabilizacao(new ItemDeEstoqueBO { Id = 52 }));
    }

    [Fact]
    public void Item_calcula_peso_icms_diferido_tributos_e_quantidade_tributavel_e_acha_o_seu_movimento()
    {
      // Soja is now taxed in bags.
      soja.IdUnidadeTributavel = 2;
      var i = item(quantidade: 120M, unidade: 1);
      i.ValorTotal = 1800M;
      i.ValorIcms = 100M;
      i.PercDiferimentoIcms = 33.333M;
      i.ValorIcmsSt = 5M;
      i.ValorIpi = 6M;
      i.ValorPis = 7M;
      i.ValorCofins = 8M;
      var nf = nota(i);
      repositorio.MovimentosDeEstoque.ListaMovimentos("Nota Fiscal de Saída", 300).Returns(new List<MovimentoDeEstoqueBO>
      {
        new MovimentoDeEstoqueBO { IdItem = 50, IdUnidadeDeVolume = 2, NumeroDeVolumes = 2M }, new MovimentoDeEstoqueBO { IdItem = 50, IdUnidadeDeVolume = 1, NumeroDeVolumes = 120M }
      });

      // With the item in KG the weight is 0, since the KG unit here has no conversion factor to
      // kg.
      Assert.Equal(0M, i.PesoEmKg);
      i.IdUnidadeDeMedida = 2;
      // 120 bags × 60 = 7200 kg.
      Assert.Equal(7200M, i.PesoEmKg);
      // The item unit and the taxable unit are both bags, so the quantity stays 120 and the unit
      // tax value is 1800 / 120 = 15.
      Assert.Equal(120M, i.QuantidadeTributavel);
      Assert.Equal(15M, i.ValorUnitarioDeTributacao);
      // ICMS 100 × 33.333% = 33.333, rounded to 33.33 deferred, leaves 66.67 due. Then 66.67 + ST
      // 5 + IPI 6 + PIS 7 + COFINS 8 = 92.67.
      Assert.Equal(new[] { 33.33M, 66.67M, 92.67M }, new[] { i.ValorIcmsDiferido, i.ValorIcmsDevido, i.ValorDosTributos });
      i.IdUnidadeDeMedida = 1;
      // 120 kg converts to 2 taxable bags.
      Assert.Equal(2M, i.QuantidadeTributavel);
      // Of the two movements for item 50, the chosen one is the one whose volume unit matches the
      // item's current unit, KG.
      Assert.Equal(1, nf.Itens[0].MovimentoDeEstoque.IdUnidadeDeVolume);
    }

    [Fact]
    public void Totais_de_IBS_e_CBS_dados_agropecuarios_e_retencoes_que_seguem_a_nota()
    {
      var nf = nota(item(), item(), item());
      // The third item has no IbsCbs and adds nothing to the totals.
      nf.Itens[0].IbsCbs = new IbsCbsBO { ValorBcIbsCbs = 1000M, ValorIbs = 10M, ValorIbsUf = 7M, ValorIbsMunicipio = 3M, ValorCbs = 9M, ValorDiferimentoCbs = 1M, ValorCredPresIbs = 2M };
      nf.Itens[1].IbsCbs = new IbsCbsBO { ValorBcIbsCbs = 500M, ValorIbs = 5M, ValorIbsUf = 3.5M, ValorIbsMunicipio = 1.5M, ValorCbs = 4.5M };

      var totais = new NotaFiscalDeSaidaBO.IBSCBSTotBO(nf);

      // Sums: bases 1000 + 500, IBS 10 + 5, UF 7 + 3.5, municipal 3 + 1.5, CBS 9 + 4.5. The
      // deferral and crédito presumido come only from the first item.
      Assert.Equal(new[] { 1500M, 15M, 10.5M, 4.5M, 13.5M, 1M, 2M }, new[] { totais.VBCIBSCBS, totais.GIBS.VIBS, totais.GIBS.GIBSUF.VIBSUF, totais.GIBS.GIBSMun.VIBSMun, totais.GCBS.VCBS, totais.GCBS.VDif, totais.GIBS.VCredPres });

      var dados = new NotaFiscalDeSaidaBO.DadosAgropecuariosNFeBO
      {
        Tipo = "Defensivos",
        Defensivos = new List<NotaFiscalDeSaidaBO.DadosAgropecuariosNFeBO.DefensivoBO> { new NotaFiscalDeSaidaBO.DadosAgropecuariosNFeBO.DefensivoBO { NumeroDoReceituario = "R-77", CpfDoResponsavel = "12345678909" } }
      };
      var dto = dados.ToDTO();
      // GuiaDeTransito was never set and stays null in the DTO.
      Assert.Equal(new object[] { "Defensivos", null, "R-77", "12345678909" }, new object[] { dto.Tipo, dto.GuiaDeTransito, dto.Defensivos.Single().NumeroDoReceituario, dto.Defensivos.Single().CpfDoResponsavel });

      var retencao = new NotaFiscalDeSaidaBO.RetencaoBO { NomeDaRetencao = "FUNRURAL", Valor = 15M };
      nf.AdicionaRetencao(retencao);
      // Changing the invoice id after adding the retention also updates the retention's IdNota.
      nf.Id = 301;
      Assert.Equal(301, retencao.IdNota);
      Assert.Equal(15M, nf.ValorTotalDasRetencoes);
    }
  }
}
