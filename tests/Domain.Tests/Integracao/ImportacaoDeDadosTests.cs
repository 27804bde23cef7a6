/*
 * Checks ImportacaoDeDadosBO, which takes an import of semicolon-separated lines, validates each
 * line against the substituted repository, and then creates, alters, marks for deletion and posts
 * to the ledger clients/suppliers, payables and receivables. Each test builds an import through
 * importacao, which copies a fixed header and numbers the lines from 1, then calls a Valida method
 * before the matching Cria, Altera and Contabiliza methods; skipping validation leaves ids
 * unresolved, as the not-found checks show. Errors are collected per line number, with null
 * marking checks on the summary, and existing supplier 7 is the record most lines resolve to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;
using Domain.Financeiro;
using Domain.Integracao;
using Domain.interfaces;
using NSubstitute;
using Xunit;

namespace Domain.Tests.Integracao
{
  public class ImportacaoDeDadosTests
  {
    private readonly IRepositorio repositorio = Substitute.For<IRepositorio>();
    /// <summary>
    /// The one registered client/supplier; its CNPJ, ledger accounts and protest settings feed the
    /// duplicate checks, resolved ids, ledger entries and new receivables.
    /// </summary>
    private readonly ClienteFornecedorBO existente = new ClienteFornecedorBO { Id = 7, CodigoIsoDoPais = "BRA", Juridica = true, Cnpj = "11444777000161", Nome = "Cerealista Norte", IdContaFornecedor = 2101, IdContaCliente = 1121, IsProtestar = true, DiasProtesto = 5 };
    /// <summary>
    /// Emission and due dates are computed from today so the date-range checks keep passing
    /// whenever the suite runs.
    /// </summary>
    private static readonly string hoje = DateTime.Today.ToString("dd/MM/yyyy");
    private static readonly string vencimento = DateTime.Today.AddDays(30).ToString("dd/MM/yyyy");

    public ImportacaoDeDadosTests()
    {
      // Only municipality 40 carries the IBGE code used by the lines.
      repositorio.Municipios.ListaMunicipios().Returns(new List<MunicipioBO> { new MunicipioBO { Id = 40, CodigoIBGE = "5107925" }, new MunicipioBO { Id = 41 } });
      // A new list is built on each call, always holding the same existing record.
      repositorio.ClientesFornecedores.ListaClientesFornecedores().Returns(_ => new List<ClienteFornecedorBO> { existente });
      repositorio.ClientesFornecedores.Consulta(7).Returns(existente);
      repositorio.Empresas.ListaEmpresasPermitidas().Returns(new List<EmpresaBO> { new EmpresaBO { Id = 2 } });
      repositorio.Moedas.ListaMoedas().Returns(new List<MoedaBO> { new MoedaBO { Id = 1 } });
      // Any date resolves to year 26, so no year errors arise here.
      repositorio.AnosAgricolas.ConsultaAno(Arg.Any<DateTime>()).Returns(new AnoAgricolaBO { Id = 26 });
    }

    private ImportacaoDeDadosBO importacao(string sumario, params string[] linhas)
    {
      var importacao = new ImportacaoDeDadosBO { Repositorio = repositorio };
      // DataDaTransacao, not the line's own emission date, becomes the emission date of new
      // payables and receivables, and IdContaContabil 1101 is the import's side of each ledger
      // entry.
      var dto = new ImportacaoDeDadosDTO { Tipo = "Títulos", DataEHora = new DateTime(2026, 12, 10, 8, 0, 0), DataDaTransacao = new DateTime(2026, 12, 9, 17, 30, 0), IdUsuario = 4, IdUnidadeDeNegocio = 70, IdContaContabil = 1101, Sumario = sumario };
      // Line sequences start at 1, and the erros helper filters on this number.
      dto.Itens.AddRange(linhas.Select((l, i) => new ImportacaoDeDadosDTO.Item { Sequencia = i + 1, Dados = l }));
      importacao.Atualiza(dto);
      return importacao;
    }

    /// <summary>
    /// Builds a positional client/supplier line; the parameters cover the fields the tests vary,
    /// and the other columns hold fixed values.
    /// </summary>
    private static string clienteFornecedor(string operacao, string nome, string juridica, string cnpj, string cpf, string pais = "BRA", string email = "contato@agro.com.br, fin@agro.com.br", string cep = "78890000", string isCliente = "1", string ativo = "1", string municipio = "5107925", string forma = "Boleto", string rg = "") =>
      string.Join(";", operacao, nome, "Fantasia " + nome, juridica, cnpj, cpf, pais, "", email, "Rua das Palmeiras", "100", "", "Centro", cep, "6635440000", "", "", "", rg, isCliente, "1", ativo, "", municipio, forma, "", "");

    /// <summary>
    /// A null sequence selects the errors raised on the summary rather than on a line.
    /// </summary>
    private static string[] erros(ImportacaoDeDadosBO importacao, int? sequenciaDoItem) =>
      importacao.Erros.Where(e => e.SequenciaDoItem == sequenciaDoItem).Select(e => e.DescricaoDoErro).ToArray();

    [Fact]
    public void ValidaClientesFornecedores_anota_os_erros_de_cada_linha()
    {
      // Lines cover a valid insert, an unknown operation with bad fields, an invalid CPF, an
      // insert of the existing CNPJ, an alteration of an unknown CNPJ and an alteration that sets
      // an RG on a company.
      var importacao = this.importacao(null,
        clienteFornecedor("I", "Agro Insumos Ltda", "1", "11222333000181", ""),
        clienteFornecedor("X", "", "1", "11222333000182", "", pais: "BR", email: "email-ruim", cep: "7889-000", isCliente: "2", ativo: "", municipio: "9999999", forma: "Fiado"),
        clienteFornecedor("I", "José da Silva", "0", "", "52998224724", rg: "1234567"),
        clienteFornecedor("I", "Cerealista Norte", "1", "11444777000161", ""),
        clienteFornecedor("A", "Outra Empresa", "1", "11222333000181", ""),
        clienteFornecedor("A", "Cerealista Norte SA", "1", "11444777000161", "", rg: "99"));

      importacao.ValidaClientesFornecedores();

      Assert.Empty(erros(importacao, 1));
      Assert.Equal(new[]
      {
        "Operação [X] desconhecida!", "A razão social é obrigatória.", "CNPJ inválido.", "O país deve conter 3 caracteres.", "O e-mail email-ruim é inválido.",
        "O CEP deve conter apenas números.", "O campo [Cliente] deve conter apenas 0 ou 1.", "O campo [Ativo] é obrigatório.", "Município 9999999 não cadastrado.", "Forma de cobrança [Fiado] desconhecida!"
      }, erros(importacao, 2));
      Assert.Equal(new[] { "CPF inválido." }, erros(importacao, 3));
      // Duplicate messages show the country code and the masked CNPJ.
      Assert.Equal(new[] { "Cnpj/Cpf BRA - 11.444.777/0001-61 já cadastrado." }, erros(importacao, 4));
      Assert.Equal(new[] { "Cnpj/Cpf BRA - 11.222.333/0001-81 não cadastrado." }, erros(importacao, 5));
      Assert.Equal(new[] { "O RG só deve ser informado em caso de pessoa física." }, erros(importacao, 6));
      // Error sequence numbers run from 1 to n across the whole import, not per line.
      Assert.Equal(Enumerable.Range(1, importacao.Erros.Count), importacao.Erros.Select(e => e.Sequencia));
      // Validation resolves IBGE code 5107925 to municipality 40 and the alteration's CNPJ to
      // existing supplier 7.
      Assert.Equal(new[] { 40, 7 }, new[] { importacao.Itens[0].ClienteFornecedor.IdMunicipio, importacao.Itens[5].ClienteFornecedor.Id });
      Assert.Equal(new object[] { "Títulos", 4, 70, 1101 }, new object[] { importacao.Tipo, importacao.IdUsuario, importacao.IdUnidadeDeNegocio, importacao.IdContaContabil });
    }

    [Fact]
    public void Cria_e_altera_clientes_fornecedores_com_as_contas_parametrizadas()
    {
      // Stubs the protest settings the new record takes: protest on, 3 days.
      repositorio.ParametrosDeSistema.ValorDeParametroAsBool("IS_PROTESTAR_VISIVEL").Returns(true);
      repositorio.ParametrosDeSistema.ValorDeParametroAsInt("DIAS_PROTESTO").Returns(3);
      var importacao = this.importacao(null,
        clienteFornecedor("I", "Agro Insumos Ltda", "1", "11222333000181", ""),
        clienteFornecedor("A", "Cerealista Norte SA", "1", "11444777000161", ""),
        clienteFornecedor("E", "Cerealista Norte SA", "1", "11444777000161", ""));
      importacao.ValidaClientesFornecedores();
      // Without the clients' ledger account parameter creation throws; the same import then
      // succeeds once both parameters are stubbed.
      Assert.Equal("Conta contábil de clientes não parametrizada!", Assert.Throws<Exception>(() => importacao.CriaClientesFornecedores()).Message);
      repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_CLIENTES_MELMELIX").Returns(new ContaContabilBO { Id = 1120 });
      repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CONTABIL_FORNECEDORES_MELMELIX").Returns(new ContaContabilBO { Id = 2100 });

      var novo = Assert.Single(importacao.CriaClientesFornecedores());
      var alterado = Assert.Single(importacao.AlteraClientesFornecedores());

      Assert.Equal(new object[] { "Agro Insumos Ltda", "11222333000181", "BRA", 40, "Boleto", true, true, 3, 1120, 2100 },
        new object[] { novo.Nome, novo.CnpjCpf, novo.CodigoIsoDoPais, novo.IdMunicipio, novo.FormaDeCobranca, novo.Ativo, novo.IsProtestar, novo.DiasProtesto, novo.IdContaCliente, novo.IdContaFornecedor });
      Assert.Same(existente, alterado);
      Assert.Equal("Cerealista Norte SA", existente.Nome);
      Assert.Equal(new[] { 7 }, importacao.IdsDeClientesFornecedoresAExcluir);

      // Never validated, this A line has no resolved id, so the lookup fails with id 0.
      var semValidacao = this.importacao(null, clienteFornecedor("A", "Quem", "1", "11222333000181", ""));
      Assert.Equal("Cliente/fornecedor 0 não encontrado!", Assert.Throws<Exception>(() => semValidacao.AlteraClientesFornecedores()).Message);
    }

    /// <summary>
    /// Builds a "CP" payable line with comma decimals; defaults give principal 1000,00 plus
    /// interest 10,00, equal to the total 1010,00, due 30 days from today.
    /// </summary>
    private static string contaAPagar(string operacao, string idOrigem, string principal = "1000,00", string total = "1010,00", string juros = "10,00", string empresa = "2", string cnpj = "11444777000161", string emissao = null, string venc = null, string moeda = "1", string forma = "Boleto", string codigoDeBarras = "34191790010104351004791020150008291070026000") =>
      string.Join(";", "CP", operacao, idOrigem, empresa, cnpj, "", "BRA", emissao ?? hoje, venc ?? vencimento, "NF 123", "1", moeda, "", principal, total, juros, forma, codigoDeBarras, "Frete da safra", "", "");

    private ImportacaoDeDadosBO contasAPagarValidadas()
    {
      // Registered payables for business unit 70 and origin "Integração": 1002 and 1003 are open,
      // and 1004 already has a payment.
      var pagas = new ContaAPagarBO { Id = 504, IdOrigem = 1004 };
      pagas.Pagamentos.Add(new PagamentoDeTituloBO());
      repositorio.ContasAPagar.ListaContasAPagarPorOrigem(70, "Integração", Arg.Any<int>(), Arg.Any<int>())
        .Returns(new List<ContaAPagarBO> { new ContaAPagarBO { Id = 502, IdOrigem = 1002 }, new ContaAPagarBO { Id = 503, IdOrigem = 1003 }, pagas });
      // The summary declares 3 lines, principal 1000 + 300 + 10 = 1310, total 1010 + 310 + 10 =
      // 1330 and interest 10 + 10 + 0 = 20, so it agrees with the lines.
      var importacao = this.importacao("3;1310,00;1330,00;20,00", contaAPagar("I", "1001"), contaAPagar("A", "1002", "300,00", "310,00"), contaAPagar("E", "1003", "10,00", "10,00", "0"));
      importacao.ValidaContasAPagar();
      return importacao;
    }

    [Fact]
    public void ValidaContasAPagar_confere_cada_linha_e_o_sumario()
    {
      var importacao = contasAPagarValidadas();
      Assert.Empty(importacao.Erros);
      Assert.Equal(7, importacao.Itens[0].ContaAPagar.IdFornecedor);
      Assert.Equal(new[] { 503 }, importacao.IdsDeContasAPagarAExcluir);

      // The summary disagrees on every figure, starting with 5 lines declared for 4 given.
      var ruim = this.importacao("5;0;0;1",
        contaAPagar("I", "abc", "-5", "x", "", empresa: "99", cnpj: "", emissao: "32/13/2026", venc: "01/01/2000", moeda: "2", forma: "Fiado", codigoDeBarras: "123"),
        contaAPagar("I", "1002", "100,00", "110,00", "0,00", cnpj: "11222333000181"),
        contaAPagar("E", "1004", "10,00", "10,00", "0"), contaAPagar("A", "1005", "10,00", "10,00", "0"));
      ruim.ValidaContasAPagar();

      Assert.Equal(new[]
      {
        "O identificador (id) do título deve conter apenas números.", "Empresa 99 não cadastrada ou não autorizada ao usuário.", "O CNPJ ou CPF é obrigatório.",
        "Data de emissão inválida.", $"A data de vencimento não deve ser inferior a {DateTime.Today.AddYears(-10):dd/MM/yyyy}.", "Sem suporte a outras moedas.",
        "O valor principal deve ser maior que zero.", "Valor total não numérico.", "Forma de cobrança [Fiado] desconhecida!", "O código de barras deve conter 44 dígitos."
      }, erros(ruim, 1));
      Assert.Equal(new[] { "Cnpj BRA - 11.222.333/0001-81 não cadastrado.", "Valor total informado não confere com o calculado.", "A conta a pagar com id 1002 JÁ consta no sistema." }, erros(ruim, 2));
      // Deleting 1004 is refused because that payable already has a payment.
      Assert.Equal(new[] { "Operação não permitida para títulos já pagos." }, erros(ruim, 3));
      Assert.Equal(new[] { "A conta a pagar com id 1005 NÃO consta no sistema." }, erros(ruim, 4));
      Assert.Equal(new[] { "Número de registros diferente do declarado.", "Soma do valor principal diferente do declarado.", "Soma do valor total diferente do declarado.", "Soma do valor dos juros provionados diferente do declarado." }, erros(ruim, null));

      // Paired with a matching summary, the non-numeric id is the only error on its line.
      var semIdNumerico = this.importacao("1;1000,00;1010,00;10,00", contaAPagar("I", "abc"));
      semIdNumerico.ValidaContasAPagar();
      Assert.Equal(new[] { "O identificador (id) do título deve conter apenas números." }, erros(semIdNumerico, 1));
    }

    [Fact]
    public void Cria_altera_e_contabiliza_contas_a_pagar()
    {
      var importacao = contasAPagarValidadas();

      var nova = Assert.Single(importacao.CriaContaAPagar());
      var alterada = Assert.Single(importacao.AlteraContasAPagar());

      // The emission date is the transaction date's day, the due date comes from the line, and
      // supplier, year, company and origin ids are resolved or copied.
      Assert.Equal(new object[] { new DateTime(2026, 12, 9), DateTime.Today.AddDays(30), 7, 26, 2, 1001, 1010M, 1000M, 10M, "Integração", "Título", 70, "NF 123" },
        new object[] { nova.DataEmissao, nova.DataVencimento, nova.IdFornecedor, nova.IdAnoAgricola, nova.IdEmpresa, nova.IdOrigem, nova.Valor, nova.ValorPrincipal, nova.ValorDosJurosProvisionados, nova.Origem, nova.Tipo, nova.IdUnidadeDeNegocio, nova.NumeroDocumento });
      Assert.Equal(new object[] { 502, 300M, 310M }, new object[] { alterada.Id, alterada.ValorPrincipal, alterada.Valor });

      // Sets an id on the new payable, which posting uses as the entry's origin and in the
      // deletion call checked below.
      nova.Id = 501;
      // An existing entry for payable 502 is returned, so its id 900 is reused instead of 0.
      repositorio.LancamentosContabeis.Lista("ContasAPagar", Arg.Any<IEnumerable<int>>()).Returns(new List<LancamentoContabilBO> { new LancamentoContabilBO { Id = 900, IdOrigem = 502 } });
      var lancamentos = importacao.ContabilizaContasAPagar();

      // Interest-provision entries for both payables are deleted in one call.
      repositorio.LancamentosContabeis.Received(1).Exclui("ProvisaoDeJuros", Arg.Is<IEnumerable<int>>(ids => ids.SequenceEqual(new[] { 501, 502 })));
      // Entries come in pairs per payable: principal first, then interest provision.
      Assert.Equal(new[] { "ContasAPagar", "ProvisaoDeJuros", "ContasAPagar", "ProvisaoDeJuros" }, lancamentos.Select(l => l.Origem));
      var principal = lancamentos[0];
      Assert.Equal($"CONTA A PAGAR A Cerealista Norte DOC.NF 123 VENCIMENTO {DateTime.Today.AddDays(30):dd/MM/yyyy}", principal.Historico);
      Assert.Equal(new object[] { 0, 501, 1000M, true }, new object[] { principal.Id, principal.IdOrigem, principal.Valor, principal.IsTransferenciaDeSaldo });
      // The principal entry debits the import's account 1101 and credits the supplier's 2101,
      // tagged with supplier 7.
      Assert.Equal(new[] { (1101, (decimal?)1000M, (decimal?)null, (int?)null), (2101, null, 1000M, 7) }, principal.Partidas.Select(p => (p.IdContaContabil, p.ValorDebito, p.ValorCredito, p.IdClienteFornecedor)));
      Assert.Equal(900, lancamentos[2].Id);
      Assert.Equal(10M, lancamentos[1].Valor);
      Assert.Equal(new[] { (1101, (decimal?)10M, (decimal?)null, (int?)null), (2101, null, 10M, 7) }, lancamentos[1].Partidas.Select(p => (p.IdContaContabil, p.ValorDebito, p.ValorCredito, p.IdClienteFornecedor)));
      // The built entry must pass its own validation without throwing.
      principal.Valida();

      var semValidacao = this.importacao(null, contaAPagar("A", "1002"));
      Assert.Equal("Conta a pagar 1002 não encontrada!", Assert.Throws<Exception>(() => semValidacao.AlteraContasAPagar()).Message);
    }

    /// <summary>
    /// Builds a "CR" receivable line; when a CPF is given the CNPJ column is left empty, and
    /// defaults give 1000 + 20 + 10 + 5 - 15 = 1020 as the total.
    /// </summary>
    private static string contaAReceber(string operacao, string idOrigem, string principal = "1000,00", string juros = "20,00", string multa = "10,00", string outros = "5,00", string descontos = "15,00", string total = "1020,00", string cpf = "") =>
      string.Join(";", "CR", operacao, idOrigem, "2", cpf == "" ? "11444777000161" : "", cpf, "BRA", hoje, vencimento, "FAT 9", "1", "1", "", principal, juros, multa, outros, descontos, total, "");

    private ImportacaoDeDadosBO contasAReceberValidadas(string sumario, params string[] linhas)
    {
      // Receivable 602 can be altered, while 603 already has a receipt and cannot be deleted.
      var alterar = new ContaAReceberBO { Id = 602, IdOrigem = 2002 };
      var recebida = new ContaAReceberBO { Id = 603, IdOrigem = 2003 };
      recebida.Recebimentos.Add(new RecebimentoDeTituloBO());
      repositorio.ContasAReceber.ListaContasAReceberPorOrigem(70, "Integração", Arg.Any<int>(), Arg.Any<int>()).Returns(new List<ContaAReceberBO> { alterar, recebida });
      var importacao = this.importacao(sumario, linhas);
      importacao.ValidaContasAReceber();
      return importacao;
    }

    [Fact]
    public void ValidaContasAReceber_confere_valores_acrescimos_descontos_e_o_sumario()
    {
      // The summary's principal, 1600, differs from the lines' 1000 + 600 + 0 + 100 = 1700.
      var importacao = contasAReceberValidadas("4;1600,00;20,00;10,00;5,00;15,00;1620,00",
        contaAReceber("I", "2001"), contaAReceber("A", "2002", "600,00", "0", "0", "0", "0", "600,00"),
        contaAReceber("E", "2003", "0", "-1", "0", "0", "0", "1,00", cpf: "52998224725"), contaAReceber("I", "2004", "100,00", "0", "0", "0", "0", "99,00"));

      Assert.Empty(erros(importacao, 1));
      Assert.Empty(erros(importacao, 2));
      Assert.Equal(new[] { "Cnpj BRA - 529.982.247-25 não cadastrado.", "O valor principal deve ser maior que zero.", "O valor dos juros a receber deve ser maior ou igual a zero.", "Operação não permitida para títulos já recebidos." }, erros(importacao, 3));
      Assert.Equal(new[] { "Valor total informado não confere com o calculado." }, erros(importacao, 4));
      Assert.Equal(new[] { "Soma do valor principal diferente do declarado.", "Soma do valor total diferente do declarado." }, erros(importacao, null));
      Assert.Equal(7, importacao.Itens[0].ContaAReceber.IdCliente);

      var semIdNumerico = contasAReceberValidadas("1;1000,00;20,00;10,00;5,00;15,00;1020,00", contaAReceber("I", "abc"));
      Assert.Equal(new[] { "O identificador (id) do título deve conter apenas números." }, erros(semIdNumerico, 1));
    }

    [Fact]
    public void Cria_altera_e_contabiliza_contas_a_receber()
    {
      var importacao = contasAReceberValidadas("2;1600,00;20,00;10,00;5,00;15,00;1620,00", contaAReceber("I", "2001"), contaAReceber("A", "2002", "600,00", "0", "0", "0", "0", "600,00"));

      var nova = Assert.Single(importacao.CriaContaAReceber());
      var alterada = Assert.Single(importacao.AlteraContasAReceber());

      // The new receivable's protest on and 5 days match client 7's settings, since no protest
      // parameters are stubbed here.
      Assert.Equal(new object[] { new DateTime(2026, 12, 9), DateTime.Today.AddDays(30), 7, 26, 2001, 1000M, 20M, 10M, 5M, 15M, true, 5, 70, "Integração" },
        new object[] { nova.DataEmissao, nova.DataVencimento, nova.IdCliente, nova.IdAnoAgricola, nova.IdOrigem, nova.ValorPrincipal, nova.ValorDosJurosAReceber, nova.ValorDaMultaAReceber, nova.ValorDeOutrosAcrescimosAReceber, nova.ValorDosDescontosAAplicar, nova.IsProtestar, nova.DiasProtesto, nova.IdUnidadeDeNegocio, nova.Origem });
      Assert.Equal(new object[] { 602, 600M }, new object[] { alterada.Id, alterada.ValorPrincipal });

      nova.Id = 601;
      repositorio.LancamentosContabeis.Lista("ContasAReceber", Arg.Any<IEnumerable<int>>()).Returns(new List<LancamentoContabilBO> { new LancamentoContabilBO { Id = 950, IdOrigem = 602 } });
      var lancamentos = importacao.ContabilizaContasAReceber();

      // Receivable 602 reuses its existing entry 950, while the new one starts at 0.
      Assert.Equal(new[] { 0, 950 }, lancamentos.Select(l => l.Id));
      Assert.Equal($"CONTA A RECEBER DE Cerealista Norte DOC.FAT 9 VENCIMENTO {DateTime.Today.AddDays(30):dd/MM/yyyy}", lancamentos[0].Historico);
      // Receivables reverse the sides: debit the client's 1121 tagged with client 7, credit the
      // import's 1101.
      Assert.Equal(new[] { (1121, (decimal?)1000M, (decimal?)null, (int?)7), (1101, null, 1000M, null) }, lancamentos[0].Partidas.Select(p => (p.IdContaContabil, p.ValorDebito, p.ValorCredito, p.IdClienteFornecedor)));

      var semValidacao = this.importacao(null, contaAReceber("A", "2002"));
      Assert.Equal("Conta a receber 2002 não encontrada!", Assert.Throws<Exception>(() => semValidacao.AlteraContasAReceber()).Message);
    }

    [Fact]
    public void Itens_e_erros_seguem_o_id_da_importacao()
    {
      var importacao = this.importacao(null, "linha");
      // The error is added while the import still has no id.
      importacao.AdicionaErro(new ImportacaoDeDadosBO.Erro(1, 1, "erro"));

      // Setting the id afterwards must carry through to lines and errors added earlier.
      importacao.Id = 33;

      Assert.Equal(new[] { 33, 33 }, new[] { importacao.Itens[0].IdImportacao, importacao.Erros[0].IdImportacao });
    }
  }
}
