/*
 * Exercises OrdemDeCompraBO against an NSubstitute repository. Areas covered are filling from the
 * screen DTO and the integration DTO (including currency conversion), the DORNEVO discount
 * recalculation, approval e-mails and approval rules, cancellation, commitment checks and
 * delivered-quantity checks. The ordem helper builds order 700 for company 2, supplier 9 and order
 * number PC-55, split evenly over any due dates given. ReportaAprovacao is checked end to end:
 * servidorSmtp starts a local listener, and the test reads back what the order actually sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using DataTransfer.DTO;
using Domain.Administracao;
using Domain.Compras;
using Domain.Financeiro;
using Domain.interfaces;
using Domain.Vendas;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Compras
{
  public class OrdemDeCompraTests
  {
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();

    /// <summary>
    /// The value is divided evenly over the due dates. For example, 1200 with two dates gives two
    /// installments of 600. With no dates, the order has no installments.
    /// </summary>
    private OrdemDeCompraBO ordem(decimal valor = 1000M, params DateTime[] vencimentos)
    {
      var ordem = new OrdemDeCompraBO { Id = 700, Repositorio = repositorio, IdEmpresa = 2, IdFornecedor = 9, NumeroDoPedido = "PC-55", ValorLiquidoEmMoedaCorrente = valor };
      foreach (var vencimento in vencimentos) ordem.AdicionaParcela(new OrdemDeCompraBO.Parcela { DataVencimento = vencimento, Valor = valor / vencimentos.Length });
      return ordem;
    }

    /// <summary>
    /// Quantity is fixed at 100, so the unit price is valor/100. Each requisition id becomes an
    /// origin of 50 units linked to this item id.
    /// </summary>
    private static OrdemDeCompraDTO.Item itemDTO(int id, decimal valor, params int[] idsItensDeRequisicao) => new OrdemDeCompraDTO.Item
    {
      Id = id, NomeDoItem = "Óleo diesel S10", Quantidade = 100M, PrecoUnitario = valor / 100M, ValorBruto = valor, ValorDaCompra = valor, IdUnidadeDeMedida = 3,
      Origens = idsItensDeRequisicao.Select(r => new OrdemDeCompraDTO.OrigemDeItem { IdItemDeOrdem = id, IdItemDeRequisicao = r, Quantidade = 50M }).ToList()
    };

    [Fact]
    public void Atualiza_pela_tela_reaproveita_itens_e_parcelas_pelo_id_e_refaz_as_origens()
    {
      // Item 11 with origin 99 and installment 21 already exist. The update should reuse both by
      // id.
      var ordem = new OrdemDeCompraBO { Repositorio = repositorio };
      var itemExistente = new OrdemDeCompraBO.ItemBO { Id = 11 };
      ordem.AdicionaItem(itemExistente);
      itemExistente.AdicionaOrigem(new OrdemDeCompraBO.OrigemDeItem { IdItemDeRequisicao = 99 });
      var parcelaExistente = new OrdemDeCompraBO.Parcela { Id = 21 };
      ordem.AdicionaParcela(parcelaExistente);
      // Billing and delivery use the same address. The assertions still expect CEP 78890000
      // (digits only) for billing and 78890-000 for delivery.
      var endereco = new EnderecoDTO { Logradouro = "Rua das Palmeiras", Numero = "100", Cidade = "Sorriso", Estado = "MT", Cep = "78890-000" };

      ordem.Atualiza(new OrdemDeCompraDTO
      {
        IdOrdem = 0, Aprovar = false, TipoDeOrdem = "Compra", Data = new DateTime(2026, 12, 1), Empresa = new OrdemDeCompraDTO.Cadastro { Id = 2 }, Fornecedor = new OrdemDeCompraDTO.Cadastro { Id = 9 },
        EnderecoDeEntrega = endereco, EnderecoDeFaturamento = endereco, EnderecoDeCobranca = endereco, IdMoeda = 1, IdCliente = 4, Total = 1500M,
        Itens = { itemDTO(11, 1000M, 31, 32), itemDTO(0, 500M) },
        Parcelas =
        {
          new OrdemDeCompraDTO.Parcela { IdParcela = 21, NumeroParcela = 1, DataVencimento = new DateTime(2027, 1, 10), Valor = 750M, MesDeReferencia = new DateTime(2027, 1, 1) },
          new OrdemDeCompraDTO.Parcela { NumeroParcela = 2, DataVencimento = new DateTime(2027, 2, 10), Valor = 750M }
        }
      });

      // ValorBruto is 1000 + 500. Situacao stays 0 because Aprovar is false. IdCiente is the
      // order's own member name.
      Assert.Equal(new object[] { "Compra", 2, 9, 4, 1500M, 1500M, 2, 0 }, new object[] { ordem.TipoDeOrdem, ordem.IdEmpresa, ordem.IdFornecedor, ordem.IdCiente, ordem.ValorBruto, ordem.Total, ordem.QuantidadeDeItens, ordem.Situacao });
      Assert.Equal(new[] { "78890000", "78890-000" }, new[] { ordem.CepDeCobranca, ordem.CepDeEntrega });
      // Item 11 is kept as the same object. Its old origin 99 is replaced by 31 and 32 from the
      // DTO.
      Assert.Same(itemExistente, ordem.Itens[0]);
      Assert.Equal(new[] { 31, 32 }, itemExistente.Origens.Select(o => o.IdItemDeRequisicao));
      // The DTO item with Id 0 is added as new, with no origins.
      Assert.Empty(ordem.Itens[1].Origens);
      Assert.Same(parcelaExistente, ordem.Parcelas[0]);
      Assert.Equal(new[] { 750M, 750M }, ordem.Parcelas.Select(p => p.Valor));
      // After the update, due dates are expected to be in UTC kind.
      Assert.Equal(DateTimeKind.Utc, ordem.Parcelas[0].DataVencimento.Kind);
      // With currency 1 no foreign-currency document is built.
      Assert.Null(ordem.DocumentoEmMoedaEstrangeira);

      // A new order Id must reach every item and installment.
      ordem.Id = 701;
      Assert.All(ordem.Itens, i => Assert.Equal(701, i.IdOrdem));
      Assert.All(ordem.Parcelas, p => Assert.Equal(701, p.IdOrdem));
      // Changing an item Id is visible through ContemItem. Item 11's origins keep pointing at 11.
      ordem.Itens[1].Id = 12;
      Assert.All(ordem.Itens[0].Origens, o => Assert.Equal(11, o.IdItemDeOrdem));
      Assert.True(ordem.ContemItem(12));
      Assert.False(ordem.ContemItem(13));
    }

    /// <summary>
    /// Dates arrive as strings in three shapes: "2026-12-01", "10/01/2027" read as day/month (10
    /// January 2027), and "2026-12" read as the first of that month.
    /// </summary>
    private static OrdemDeCompraIntegracaoRequestDTO integracao(OrdemDeCompraIntegracaoRequestDTO.CambioDTO cambio = null) => new OrdemDeCompraIntegracaoRequestDTO
    {
      IdEmpresa = 2, IdFornecedor = 9, IdInscricaoEstadual = 6, IdCentroDeInvestimento = 70, TipoDeOrdem = "Serviço", Data = "2026-12-01", ValorLiquido = 2000M, IsPreAprovada = true, Cambio = cambio,
      Itens =
      {
        new OrdemDeCompraIntegracaoRequestDTO.ItemDTO
        {
          Id = 15, NomeDoProduto = "Manutenção de colheitadeira", Destino = "Estoque", Quantidade = 3M, ValorBruto = 2100M, ValorDoDesconto = 100M, ValorLiquido = 2000M,
          Origens = new List<OrdemDeCompraIntegracaoRequestDTO.OrigemDTO> { new OrdemDeCompraIntegracaoRequestDTO.OrigemDTO { IdOrigem = 5, IdItemDeRequisicao = 40, Quantidade = 3M } }
        }
      },
      Parcelas = { new OrdemDeCompraIntegracaoRequestDTO.ParcelaDTO { NumeroParcela = 1, DataVencimento = "10/01/2027", MesDeReferencia = "2026-12", Valor = 2000M } }
    };

    [Fact]
    public void Atualiza_pela_integracao_em_moeda_nacional()
    {
      // Stubs the state registration number the order is expected to copy from id 6.
      repositorio.InscricoesEstaduais.Consulta(6).Returns(new InscricaoEstadualBO { Numero = "13.123.456-7" });
      var ordem = new OrdemDeCompraBO { Repositorio = repositorio };

      ordem.Atualiza(integracao());

      // Without Cambio, the currency is 1 and there is no exchange variation.
      // IdCentroDeInvestimento fills the business unit. IsPreAprovada gives Situacao 1.
      Assert.Equal(new object[] { new DateTime(2026, 12, 1), 1, 70, "13.123.456-7", 1, 2100M, 2000M, 2000M, 0M }, new object[] { ordem.DataDeElaboracao, ordem.IdMoeda, ordem.IdUnidadeDeNegocio, ordem.InscricaoEstadual, ordem.Situacao, ordem.ValorBruto, ordem.ValorLiquidoEmMoedaCorrente, ordem.ValorAtualEmMoedaCorrente, ordem.ValorDaVariacaoCambial });
      var item = Assert.Single(ordem.Itens);
      // Destino "Estoque" in the DTO is stored as "Consumo". The unit value is 2000 / 3 =
      // 666.6667, rounded to four places.
      Assert.Equal(new object[] { "Consumo", 666.6667M, 2000M, 15 }, new object[] { item.Destino, item.ValorUnitarioMedio, item.ValorDaCompra, item.Id });
      // The origin is tied to the item Id 15, not to the DTO's IdOrigem 5.
      Assert.Equal(15, item.Origens.Single().IdItemDeOrdem);
      var parcela = Assert.Single(ordem.Parcelas);
      Assert.Equal(new DateTime?[] { new DateTime(2027, 1, 10), new DateTime(2026, 12, 1) }, new DateTime?[] { parcela.DataVencimento, parcela.MesDeReferencia });

      // A null item list clears the items and zeroes the count and the gross value.
      var semItens = integracao();
      semItens.Itens = null;
      ordem.Atualiza(semItens);
      Assert.Empty(ordem.Itens);
      Assert.Equal(new object[] { 0, 0M }, new object[] { ordem.QuantidadeDeItens, ordem.ValorBruto });
    }

    [Fact]
    public void Atualiza_pela_integracao_em_moeda_estrangeira_calcula_a_variacao_cambial()
    {
      // Latest rate for currency 2: 2000 × 5.4321 = 10864.20. The variation is 10864.20 − 2000 ×
      // 5.1 (10200) = 664.20.
      repositorio.ValoresDeMoedas.ConsultaUltimoValor(2).Returns(new ValorDeMoedaBO { Data = new DateTime(2026, 12, 10), ValorVenda = 5.4321M });
      var ordem = new OrdemDeCompraBO { Repositorio = repositorio };

      ordem.Atualiza(integracao(new OrdemDeCompraIntegracaoRequestDTO.CambioDTO { IdMoeda = 2, DataDeReferencia = "2026-12-01", TaxaDeCambio = 5.1M }));

      Assert.Equal(new object[] { 2, 10864.20M, 10864.20M, 664.20M }, new object[] { ordem.IdMoeda, ordem.ValorAtualEmMoedaCorrente, ordem.ValorLiquidoEmMoedaCorrente, ordem.ValorDaVariacaoCambial });

      // No latest rate is stubbed for currency 3, so the error names the currency from
      // ConsultaMoeda.
      repositorio.Moedas.ConsultaMoeda(3).Returns(new MoedaBO { Nome = "Euro" });
      var erro = Assert.Throws<Exception>(() => ordem.Atualiza(integracao(new OrdemDeCompraIntegracaoRequestDTO.CambioDTO { IdMoeda = 3, DataDeReferencia = "2026-12-01", TaxaDeCambio = 6M })));
      Assert.Equal("Não foi encontrada uma taxa de câmbio recente para Euro!", erro.Message);
    }

    [Fact]
    public void Desconto_DORNEVO_recalcula_pecas_e_servicos_os_totais_e_a_primeira_parcela()
    {
      // Stock item 101 counts as parts (10% off) and 102 as services (25% off). Item 103 matches
      // neither and keeps its value.
      repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_PECAS").Returns(101);
      repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DORNEVO_ID_ITEM_DE_ESTOQUE_SERVICOS").Returns(102);
      var ordem = this.ordem(1200M, new DateTime(2027, 1, 10), new DateTime(2027, 2, 10));
      ordem.AdicionaItens(new[]
      {
        new OrdemDeCompraBO.ItemBO { IdItemDeEstoque = 101, Quantidade = 3M, ValorBruto = 600M, ValorDaCompra = 600M },
        new OrdemDeCompraBO.ItemBO { IdItemDeEstoque = 102, Quantidade = 0M, ValorBruto = 400M, ValorDaCompra = 400M },
        new OrdemDeCompraBO.ItemBO { IdItemDeEstoque = 103, Quantidade = 1M, ValorBruto = 200M, ValorDaCompra = 200M }
      });

      // 600 × 10% = 60 gives 540. 400 × 25% = 100 gives 300. The total is 540 + 300 + 200 = 1040
      // while ValorBruto stays 1200. The unit value of part 101 is 540 / 3 = 180. The service has
      // quantity 0 and gets 0.
      ordem.AtualizaPercentagensDeDescontoDORNEVO(10M, 25M);

      Assert.Equal(new[] { 60M, 100M, 0M }, ordem.Itens.Select(i => i.Desconto));
      Assert.Equal(new[] { 540M, 300M, 200M }, ordem.Itens.Select(i => i.ValorDaCompra));
      Assert.Equal(new[] { 180M, 0M }, ordem.Itens.Take(2).Select(i => i.ValorUnitarioMedio));
      Assert.Equal(new[] { 1200M, 1040M, 1040M }, new[] { ordem.ValorBruto, ordem.Total, ordem.ValorLiquidoEmMoedaCorrente });
      // The installments were 600 and 600. The whole 160 reduction comes off the first one.
      Assert.Equal(new[] { 440M, 600M }, ordem.Parcelas.Select(p => p.Valor));
    }

    /// <summary>
    /// The port can be changed so the sending test can point the account at the local listener.
    /// </summary>
    private ModeloDeEmailBO modelo(int porta = 25) => new ModeloDeEmailBO
    {
      Assunto = "Aprovar OC [Número da OC] - pedido [Número do Pedido]",
      Texto = "Aprove a ordem [Número da OC].\n[Link]",
      Conta = new ModeloDeEmailBO.ContaDeEmail { ServidorSMTP = "127.0.0.1", Porta = porta, Usuario = "compras@fazenda.com.br", EmailParaResposta = "suprimentos@fazenda.com.br" }
    };

    /// <summary>
    /// The subject placeholders become 700 and PC-55. The "\n" in the text becomes &lt;br/&gt;.
    /// [Link] becomes an anchor built from URL_BASE, DatabaseName, the order Uid and the approver's
    /// user id.
    /// </summary>
    [Fact]
    public void GeraSolicitacoesDeAprovacao_monta_um_email_por_aprovador_com_o_link_da_ordem()
    {
      repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", 2).Returns(modelo());
      repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE").Returns("https://erp.fazenda.com.br");
      repositorio.DatabaseName.Returns("FAZENDA");
      repositorio.Usuarios.ListaUsuarios(Arg.Any<IEnumerable<int>>()).Returns(new List<UsuarioBO> { new UsuarioBO { Id = 3, Email = "diretor@fazenda.com.br" }, new UsuarioBO { Id = 4, Email = "gerente@fazenda.com.br" } });
      var ordem = this.ordem();
      ordem.Uid = new Guid("6f0c2a52-8a43-4c4e-9d53-8f7d8c1e2b10");

      var emails = ordem.GeraSolicitacoesDeAprovacao(new[] { 3, 4 });

      // One e-mail per approver, each with a single recipient.
      Assert.Equal(new[] { "diretor@fazenda.com.br", "gerente@fazenda.com.br" }, emails.Select(e => e.Destinatarios.Single()));
      var email = emails[0];
      Assert.Equal(new object[] { "127.0.0.1", 25, "compras@fazenda.com.br", "suprimentos@fazenda.com.br", "Aprovar OC 700 - pedido PC-55" }, new object[] { email.Host, email.Porta, email.Remetente, email.EmailsParaResposta, email.Assunto });
      Assert.Equal("<body style='font-family: Calibri,Tahoma, Arial; font-size: 11pt'>Aprove a ordem 700.<br/><a href=https://erp.fazenda.com.br/Documentos/OrdensDeCompras/FormularioDeAprovacao/FAZENDA/6f0c2a52-8a43-4c4e-9d53-8f7d8c1e2b10/3>Ver detalhes da ordem</a></body>", email.Texto);
    }

    /// <summary>
    /// The expected errors show the order of checks: overdue installments (only while the parameter
    /// is on), then the e-mail model, the base URL, and the users. Each error is cleared in turn by
    /// adding the next stub.
    /// </summary>
    [Fact]
    public void GeraSolicitacoesDeAprovacao_recusa_parcela_vencida_modelo_url_e_usuarios_ausentes()
    {
      var ordem = this.ordem(1000M, DateTime.Today.AddDays(-1));
      string erro() => Assert.Throws<Exception>(() => ordem.GeraSolicitacoesDeAprovacao(new[] { 3, 4 })).Message;
      repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA").Returns(true);
      Assert.Equal("A ordem possui 1 parcela(s) vencida(s)!", erro());

      repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA").Returns(false);
      Assert.Equal("Modelo de e-mail de solicitação não encontrado!", erro());
      repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", 2).Returns(modelo());
      Assert.Equal("Url base não parametrizada!", erro());
      repositorio.ParametrosDeSistema.ValorDeParametro("URL_BASE").Returns("https://erp");
      // Returns one user, without e-mail, for the two ids requested.
      repositorio.Usuarios.ListaUsuarios(Arg.Any<IEnumerable<int>>()).Returns(new List<UsuarioBO> { new UsuarioBO { Id = 3 } });
      Assert.Equal("Usuário(s) de destino não encontrado(s)!", erro());
    }

    /// <summary>
    /// Stubs order 700's history with one "APROVAÇÃO" transaction per user name given.
    /// </summary>
    private void aprovacoes(params string[] aprovadores) =>
      repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", 700).Returns(aprovadores.Select(a => new TransacaoRealizadaBO { Transacao = "APROVAÇÃO", NomeDoUsuario = a }).ToList());

    [Fact]
    public void Aprova_por_alcada_e_por_dupla_aprovacao_e_devolve_o_evento()
    {
      var ordem = this.ordem(5000M);
      var diretor = new UsuarioBO { Id = 3, Nome = "Ana", ValorAlcadaCompras = 10000M };
      // With this parameter at 7, Ana's limit (10000) covers 5000, yet Situacao stays 0 and a
      // second approver is needed. At 1, one sufficient approval is enough.
      repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ALCADA_APROVACAO_COMPRAS").Returns(7);
      aprovacoes();

      var evento = ordem.Aprova(diretor);

      Assert.Equal(0, ordem.Situacao);
      Assert.Equal(new object[] { "OrdemDeCompraAprovada", "OrdemDeCompraBO", 700, 3 }, new object[] { evento.Classe, evento.Origem, evento.IdOrigem, evento.IdUsuario });
      // The event payload is JSON with the order id, approver id and approver name.
      Assert.Equal("{\"IdOrdem\":700,\"IdAprovador\":3,\"NomeDoAprovador\":\"Ana\"}", evento.Dados);
      // Once Ana appears in the history, her second approval is refused by name. Bruno's limit
      // equals the value (5000) and completes the approval.
      aprovacoes("Ana");
      Assert.Equal("Não é permitida dupla aprovação pelo mesmo usuário!", Assert.Throws<Exception>(() => ordem.Aprova(diretor)).Message);
      ordem.Aprova(new UsuarioBO { Id = 5, Nome = "Bruno", ValorAlcadaCompras = 5000M });
      Assert.True(ordem.IsAprovada);
      Assert.Equal("Aprovada", ordem.DescricaoDaSituacao);

      var porAlcada = this.ordem(5000M);
      repositorio.ParametrosDeSistema.ValorDeParametroAsInt("ALCADA_APROVACAO_COMPRAS").Returns(1);
      // 4999.99 is below 5000, so the approval is refused.
      Assert.Equal("Alçada insuficiente!", Assert.Throws<Exception>(() => porAlcada.Aprova(new UsuarioBO { ValorAlcadaCompras = 4999.99M })).Message);
      porAlcada.Aprova(diretor);
      Assert.True(porAlcada.IsAprovada);
    }

    [Fact]
    public void Aprova_recusa_ordem_cancelada_ja_aprovada_ou_com_parcela_vencida()
    {
      // Both due dates have passed, so the count is 2. This check comes before the situation
      // checks, and here the message includes the order id.
      var ordem = this.ordem(1000M, DateTime.Today.AddDays(-3), DateTime.Today.AddDays(-2));
      repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VERIFICAR_PARCELAS_VENCIDAS_ORDEM_DE_COMPRA").Returns(true);
      Assert.Equal("A ordem 700 possui 2 parcela(s) vencida(s)!", Assert.Throws<Exception>(() => ordem.Aprova(new UsuarioBO())).Message);
      // Situacao 1 is reported as already approved and 4 as cancelled. The test expects 4 to be
      // described as "Cancelada".
      ordem.Situacao = 1;
      Assert.Equal("A ordem 700 já foi aprovada!", Assert.Throws<Exception>(() => ordem.Aprova(new UsuarioBO())).Message);
      ordem.Situacao = 4;
      Assert.Equal("A ordem 700 está cancelada!", Assert.Throws<Exception>(() => ordem.Aprova(new UsuarioBO())).Message);
      Assert.Equal("Cancelada", ordem.DescricaoDaSituacao);
    }

    // Um servidor SMTP mínimo em 127.0.0.1 que recebe uma mensagem e devolve o que recebeu.
    private static (int porta, Task<string> recebido) servidorSmtp()
    {
      // Port 0 lets the system choose a free port, which is read back at the end.
      var servidor = new TcpListener(IPAddress.Loopback, 0);
      servidor.Start();
      // Serves one connection on a background task. The task's result is the whole client side of
      // the conversation.
      var recebido = Task.Run(() =>
      {
        using (var cliente = servidor.AcceptTcpClient())
        using (var fluxo = cliente.GetStream())
        using (var leitor = new StreamReader(fluxo, Encoding.ASCII))
        using (var escritor = new StreamWriter(fluxo, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" })
        {
          var conversa = new StringBuilder();
          escritor.WriteLine("220 localhost");
          string linha;
          while ((linha = leitor.ReadLine()) != null)
          {
            conversa.AppendLine(linha);
            // After DATA, the message lines are collected until the lone "." that ends them, and
            // only then acknowledged.
            if (linha.StartsWith("DATA"))
            {
              escritor.WriteLine("354 fim com .");
              while ((linha = leitor.ReadLine()) != ".") conversa.AppendLine(linha);
              escritor.WriteLine("250 recebida");
            }
            else if (linha.StartsWith("QUIT")) { escritor.WriteLine("221 tchau"); break; }
            else escritor.WriteLine("250 ok");
          }
          // Stops listening once the session ends, so the listener accepts no second client.
          servidor.Stop();
          return conversa.ToString();
        }
      });
      return (((IPEndPoint)servidor.LocalEndpoint).Port, recebido);
    }

    [Fact]
    public async Task ReportaAprovacao_envia_o_email_a_quem_pediu_a_aprovacao()
    {
      var (porta, recebido) = servidorSmtp();
      repositorio.ModelosDeEmails.Consulta("Solicitacao de aprovacao de ordem de compra", 2).Returns(modelo(porta));
      // Two users asked for approval. Only diana is stubbed as a user, and the test expects her
      // address as the recipient.
      repositorio.TransacoesRealizadas.ListaTransacoes("ORDENS DE COMPRAS", 700).Returns(new List<TransacaoRealizadaBO>
      {
        new TransacaoRealizadaBO { Id = 1, Transacao = "SOLICITAÇÃO DE APROVAÇÃO", NomeDoUsuario = "carlos" },
        new TransacaoRealizadaBO { Id = 2, Transacao = "SOLICITAÇÃO DE APROVAÇÃO", NomeDoUsuario = "diana" }
      });
      repositorio.Usuarios.Consulta("diana").Returns(new UsuarioBO { Email = "diana@fazenda.com.br" });
      // The supplier name is expected in the body of the message.
      repositorio.ClientesFornecedores.Consulta(9).Returns(new ClienteFornecedorBO { Nome = "Agro Peças Ltda" });

      this.ordem().ReportaAprovacao("Ana");

      // Waits at most 20 seconds, so a message that is never sent fails the test instead of
      // hanging it.
      Assert.Same(recebido, await Task.WhenAny(recebido, Task.Delay(TimeSpan.FromSeconds(20))));
      var conversa = await recebido;
      Assert.Contains("RCPT TO:<diana@fazenda.com.br>", conversa);
      Assert.Contains("Subject: Ordem de compra 700 aprovada", conversa);
      Assert.Contains("Reply-To: suprimentos@fazenda.com.br", conversa);
      Assert.Contains("Content-Type: text/html", conversa);
      // The body starts after the first blank line. Line breaks are removed from the base64 text
      // before it is decoded as UTF-8.
      var corpo = Encoding.UTF8.GetString(Convert.FromBase64String(conversa.Substring(conversa.IndexOf(Environment.NewLine + Environment.NewLine)).Replace(Environment.NewLine, "")));
      Assert.Contains("Ordem: 700<br/>Pedido: PC-55<br/>Fornecedor: Agro Peças Ltda<br/>Aprovador: Ana<br/>", corpo);
    }

    [Fact]
    public void Cancela_exige_permissao_para_ordem_aprovada_e_solta_as_requisicoes()
    {
      var ordem = this.ordem();
      var item = new OrdemDeCompraBO.ItemBO();
      ordem.AdicionaItem(item);
      item.AdicionaOrigem(new OrdemDeCompraBO.OrigemDeItem { IdItemDeRequisicao = 40 });
      // The order is approved (Situacao 1), and profile 2 has no permission for functionality 145,
      // so cancelling is refused.
      ordem.Situacao = 1;
      repositorio.Usuarios.ConsultaUsuarioDaSessao().Returns(new UsuarioBO { IdPerfil = 2 });
      Assert.Equal("Sem permissão para cancelar ordens já aprovadas!", Assert.Throws<Exception>(() => ordem.Cancela()).Message);

      // Once 145 is granted, cancelling clears the item origins and so lets requisition item 40
      // go. A second cancel is refused.
      repositorio.PermissoesPorFuncionalidade.ConsultaPermissao(2, 145).Returns(new PermissaoPorFuncionalidadeBO());
      ordem.Cancela();

      Assert.True(ordem.IsCancelada);
      Assert.Empty(item.Origens);
      Assert.Equal("Ordem já cancelada!", Assert.Throws<Exception>(() => ordem.Cancela()).Message);
    }

    [Fact]
    public void ValidaEmpenho_confere_numero_vigencia_e_saldos()
    {
      var ordem = this.ordem();
      ordem.DataDeElaboracao = new DateTime(2026, 6, 1);
      var empenho = new EmpenhoBO { DataInicioVigencia = new DateTime(2026, 1, 1), DataTerminoVigencia = new DateTime(2026, 12, 31), SaldoPecas = 10M, SaldoServicos = 10M };
      repositorio.Empenhos.ConsultaEmpenho(8).Returns(empenho);
      string erro() => Assert.Throws<Exception>(() => ordem.ValidaEmpenho()).Message;

      // The expected messages show the order of checks. The commitment number comes first. The
      // validity period is reported even when balances are also short. Parts are reported before
      // services. A zero balance already counts as insufficient.
      Assert.Equal("Número da nota de empenho não informado!", erro());
      ordem.IdEmpenho = 8;
      ordem.ValidaEmpenho();
      empenho.SaldoServicos = 0M;
      Assert.Equal("Saldo do empenho insuficiente para compras de serviços!", erro());
      empenho.SaldoPecas = -1M;
      Assert.Equal("Saldo do empenho insuficiente para compras de peças!", erro());
      ordem.DataDeElaboracao = new DateTime(2027, 1, 1);
      Assert.Equal("Ordem fora do período de vigência do empenho!", erro());
    }

    [Fact]
    public void ValidaQuantidadeEntregue_recusa_entrega_acima_do_pedido()
    {
      var item = new OrdemDeCompraBO.ItemBO { Id = 15, Repositorio = repositorio };
      // A delivery equal to the ordered quantity (10 of 10) is accepted. 10.5 of 10 is refused.
      repositorio.EntregasDeCompras.ListaTotaisEntreguesPorItemDeOrdem(Arg.Is<IEnumerable<int>>(ids => ids.Single() == 15))
        .Returns(new List<TotalEntreguePorItemDeOrdemDeCompraDTO> { new TotalEntreguePorItemDeOrdemDeCompraDTO { QuantidadePedida = 10M, QuantidadeEntregue = 10M } });
      item.ValidaQuantidadeEntregue();

      repositorio.EntregasDeCompras.ListaTotaisEntreguesPorItemDeOrdem(Arg.Any<IEnumerable<int>>())
        .Returns(new List<TotalEntreguePorItemDeOrdemDeCompraDTO> { new TotalEntreguePorItemDeOrdemDeCompraDTO { QuantidadePedida = 10M, QuantidadeEntregue = 10.5M } });
      Assert.Equal("Quantidade(s) acima da ordem de compra!", Assert.Throws<Exception>(() => item.ValidaQuantidadeEntregue()).Message);
    }
  }
}
