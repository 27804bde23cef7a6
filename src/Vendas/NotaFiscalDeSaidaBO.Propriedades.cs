/*
 * Holds the outgoing invoice's header fields, its lists of items, installments, events and
 * withholdings, and its lazily loaded related records. Each setter returns early when the value is
 * unchanged; otherwise it stores the value and raises a change notification. Setting a related id
 * also drops the cached object, so its getter queries the repository again on the next read.
 * Installments and withholdings added through the Adiciona methods subscribe to the invoice's
 * PropertyChanged, so a later Id or Repositorio change reaches them. Item setters also notify the
 * derived properties that depend on the changed value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using Domain.ContabilidadeGerencial;
using Domain.Estoques;
using Domain.Financeiro;

namespace Domain.Vendas
{
  // A parte da nota fiscal de saída com o cabeçalho, as listas, as consultas e as classes Duplicata e Evento, e a parte do Item com os seus campos.
  public partial class NotaFiscalDeSaidaBO : BasicBO
  {
    /// <summary>
    /// This is the pattern for every setter below: comparing first means that assigning an equal
    /// value raises no notification, so listeners fire only on a real change.
    /// </summary>
    private string numeroNotaFiscal;
    public string NumeroNotaFiscal { get => numeroNotaFiscal; set { if (numeroNotaFiscal == value) return; numeroNotaFiscal = value; Changed(Cp.NumeroNotaFiscal); } }

    private string serieNotaFiscal;
    public string SerieNotaFiscal { get => serieNotaFiscal; set { if (serieNotaFiscal == value) return; serieNotaFiscal = value; Changed(Cp.SerieNotaFiscal); } }

    private DateTime dataDeEmissao;
    public DateTime DataDeEmissao { get => dataDeEmissao; set { if (dataDeEmissao == value) return; dataDeEmissao = value; Changed(Cp.DataDeEmissao); } }

    private DateTime dataDeSaida;
    public DateTime DataDeSaida { get => dataDeSaida; set { if (dataDeSaida == value) return; dataDeSaida = value; Changed(Cp.DataDeSaida); } }

    private int idEmpresa;
    public int IdEmpresa { get => idEmpresa; set { if (idEmpresa == value) return; idEmpresa = value; Changed(Cp.IdEmpresa); } }

    private int? idAnoAgricola;
    public int? IdAnoAgricola { get => idAnoAgricola; set { if (idAnoAgricola == value) return; idAnoAgricola = value; Changed(Cp.IdAnoAgricola); } }

    private int? idPesagem;
    public int? IdPesagem { get => idPesagem; set { if (idPesagem == value) return; idPesagem = value; Changed(Cp.IdPesagem); } }

    private string situacaoNFe;
    public string SituacaoNFe { get => situacaoNFe; set { if (situacaoNFe == value) return; situacaoNFe = value; Changed(Cp.SituacaoNFe); } }

    private string numeroReciboSefaz;
    public string NumeroReciboSefaz { get => numeroReciboSefaz; set { if (numeroReciboSefaz == value) return; numeroReciboSefaz = value; Changed(Cp.NumeroReciboSefaz); } }

    private string chaveDeAcesso;
    public string ChaveDeAcesso { get => chaveDeAcesso; set { if (chaveDeAcesso == value) return; chaveDeAcesso = value; Changed(Cp.ChaveDeAcesso); } }

    private string arquivoXml;
    public string ArquivoXml { get => arquivoXml; set { if (arquivoXml == value) return; arquivoXml = value; Changed(Cp.ArquivoXml); } }

    private decimal valorLiquido;
    public decimal ValorLiquido { get => valorLiquido; set { if (valorLiquido == value) return; valorLiquido = value; Changed(Cp.ValorLiquido); } }

    private bool isNotaFiscalFatura;
    public bool IsNotaFiscalFatura { get => isNotaFiscalFatura; set { if (isNotaFiscalFatura == value) return; isNotaFiscalFatura = value; Changed(Cp.IsNotaFiscalFatura); } }

    private bool isDevolucao;
    public bool IsDevolucao { get => isDevolucao; set { if (isDevolucao == value) return; isDevolucao = value; Changed(Cp.IsDevolucao); } }

    private int idNaturezaDeOperacao;
    /// <summary>
    /// Clearing naturezaDeOperacao here is what makes NaturezaDeOperacao reload; without it, the
    /// getter would keep returning the object loaded for the old id.
    /// </summary>
    public int IdNaturezaDeOperacao { get => idNaturezaDeOperacao; set { if (idNaturezaDeOperacao == value) return; idNaturezaDeOperacao = value; naturezaDeOperacao = null; Changed(Cp.IdNaturezaDeOperacao); } }

    private int idCliente;
    public int IdCliente { get => idCliente; set { if (idCliente == value) return; idCliente = value; cliente = null; Changed(Cp.IdCliente); } }

    private int? idInscricaoEstadual;
    public int? IdInscricaoEstadual { get => idInscricaoEstadual; set { if (idInscricaoEstadual == value) return; idInscricaoEstadual = value; inscricaoEstadual = null; Changed(Cp.IdInscricaoEstadual); } }

    private int? idPedido;
    public int? IdPedido { get => idPedido; set { if (idPedido == value) return; idPedido = value; pedido = null; Changed(Cp.IdPedido); } }

    /// <summary>
    /// The list itself is exposed, but AdicionaItem is the path that sets the item's Nota
    /// back-reference and repository; adding to the list directly skips both.
    /// </summary>
    public List<Item> Itens { get; } = new List<Item>();

    public List<Duplicata> Duplicatas { get; } = new List<Duplicata>();

    public List<Evento> Eventos { get; } = new List<Evento>();

    public List<RetencaoBO> Retencoes { get; } = new List<RetencaoBO>();

    /// <summary>
    /// Sums ValorPrincipal only, and an empty list gives 0. Example: installments of 100 and 250.50
    /// give 350.50.
    /// </summary>
    public decimal ValorTotalDasDuplicatas => Duplicatas.Sum(d => d.ValorPrincipal);

    public decimal ValorTotalDasRetencoes => Retencoes.Sum(r => r.Valor);

    /// <summary>
    /// Ids of zero are skipped and repeats collapse. Example: installments with ids 5, 5, 0 and 7
    /// give [5, 7].
    /// </summary>
    public List<int> IdsContasAReceber => Duplicatas.Where(d => d.IdContaAReceber > 0).Select(d => d.IdContaAReceber).Distinct().ToList();

    /// <summary>
    /// Deferred: the filter runs again on each enumeration, so it includes items added after the
    /// property was read.
    /// </summary>
    public IEnumerable<Item> ItensComIndicacaoDeLocalDeArmazenagem => Itens.Where(i => i.IdLocalDeArmazenagem.HasValue);

    private NaturezaDeOperacaoBO naturezaDeOperacao;
    public NaturezaDeOperacaoBO NaturezaDeOperacao
    {
      get
      {
        // Loads once and caches the result. A missing record throws instead of returning null, and
        // the invoice's repository is handed down only when the loaded object has none.
        if (naturezaDeOperacao != null) return naturezaDeOperacao;
        naturezaDeOperacao = repositorio.NaturezasDeOperacao.Consulta(idNaturezaDeOperacao);
        if (naturezaDeOperacao == null) throw new Exception($"Natureza de operação {idNaturezaDeOperacao} não encontrada!");
        naturezaDeOperacao.Repositorio = naturezaDeOperacao.Repositorio ?? repositorio;
        return naturezaDeOperacao;
      }
    }

    private ClienteFornecedorBO cliente;
    public ClienteFornecedorBO Cliente
    {
      get
      {
        if (cliente != null) return cliente;
        cliente = repositorio.ClientesFornecedores.Consulta(idCliente);
        if (cliente == null) throw new Exception($"Cliente {idCliente} não encontrado!");
        cliente.Repositorio = cliente.Repositorio ?? repositorio;
        return cliente;
      }
    }

    private InscricaoEstadualBO inscricaoEstadual;
    public InscricaoEstadualBO InscricaoEstadual
    {
      get
      {
        // An optional link: with no id, the getter returns null without a query; only an id that
        // finds nothing throws.
        if (inscricaoEstadual != null || !idInscricaoEstadual.HasValue) return inscricaoEstadual;
        inscricaoEstadual = repositorio.InscricoesEstaduais.Consulta(idInscricaoEstadual.Value);
        if (inscricaoEstadual == null) throw new Exception($"Inscrição estadual {idInscricaoEstadual} não encontrada!");
        inscricaoEstadual.Repositorio = inscricaoEstadual.Repositorio ?? repositorio;
        return inscricaoEstadual;
      }
    }

    private PedidoDeVendaBO pedido;
    public PedidoDeVendaBO Pedido
    {
      get
      {
        // Follows the same optional-link rule as InscricaoEstadual.
        if (pedido != null || !idPedido.HasValue) return pedido;
        pedido = repositorio.PedidosDeVenda.Consulta(idPedido.Value);
        if (pedido == null) throw new Exception($"Pedido de venda {idPedido} não encontrado!");
        pedido.Repositorio = pedido.Repositorio ?? repositorio;
        return pedido;
      }
    }

    private ContaContabilBO contaCmvGeral;
    public ContaContabilBO ContaCmvGeral
    {
      get
      {
        if (contaCmvGeral != null) return contaCmvGeral;
        // Looked up by a fixed parameter key rather than by an id on the invoice, so any invoice
        // gets the same account. Unlike the other getters, it does not assign a repository to the
        // result.
        contaCmvGeral = repositorio.ContasContabeis.ConsultaContaParametrizada("CONTA_CMV_GERAL");
        if (contaCmvGeral == null) throw new Exception("Conta contábil de CMV geral não parametrizada!");
        return contaCmvGeral;
      }
    }

    private List<MovimentoDeEstoqueBO> movimentosDeEstoque;
    /// <summary>
    /// An unsaved invoice (Id 0) gets an empty list with no query. Whatever is stored first, empty
    /// or loaded, is kept, and nothing in this class clears it.
    /// </summary>
    public IEnumerable<MovimentoDeEstoqueBO> MovimentosDeEstoque =>
      movimentosDeEstoque ?? (movimentosDeEstoque = Id == 0 ? new List<MovimentoDeEstoqueBO>() : repositorio.MovimentosDeEstoque.ListaMovimentos("Nota Fiscal de Saída", Id));

    private ConfirmacaoDeEntregaBO confirmacaoDeEntrega;
    /// <summary>
    /// If the query returns null, nothing is cached, so each read queries again.
    /// </summary>
    public ConfirmacaoDeEntregaBO ConfirmacaoDeEntrega => confirmacaoDeEntrega ?? (confirmacaoDeEntrega = repositorio.ConfirmacoesDeEntrega.ConsultaConfirmacaoDaNota(Id));

    public void AdicionaItem(Item item)
    {
      // Sets the back-reference before adding, so the item can reach its invoice from the start.
      item.Nota = this;
      item.Repositorio = item.Repositorio ?? repositorio;
      Itens.Add(item);
    }

    public void AdicionaDuplicata(Duplicata duplicata)
    {
      // On a new invoice Id is 0 here; the subscription below lets NotaChanged copy the real Id
      // when a later change to Id is notified.
      duplicata.IdNota = Id;
      duplicata.Repositorio = duplicata.Repositorio ?? repositorio;
      // Each call subscribes once, so adding the same installment twice subscribes it twice and
      // puts it in the list twice.
      PropertyChanged += duplicata.NotaChanged;
      Duplicatas.Add(duplicata);
    }

    public void RemoveDuplicatas(IEnumerable<Duplicata> duplicatas)
    {
      // Copies first, so passing Duplicatas itself, or a query over it, does not fail by changing
      // the list while it is enumerated. Unsubscribing stops removed installments from following
      // the invoice.
      foreach (var duplicata in duplicatas.ToList())
      {
        PropertyChanged -= duplicata.NotaChanged;
        Duplicatas.Remove(duplicata);
      }
    }

    /// <summary>
    /// Events are only stored: no IdNota is set and no subscription is made, unlike installments
    /// and withholdings.
    /// </summary>
    public void AdicionaEvento(Evento evento)
    {
      evento.Repositorio = evento.Repositorio ?? repositorio;
      Eventos.Add(evento);
    }

    public void AdicionaRetencao(RetencaoBO retencao)
    {
      // Links the same way as AdicionaDuplicata: it sets IdNota now, then subscribes the
      // withholding's NotaChanged handler to the invoice's changes.
      retencao.IdNota = Id;
      retencao.Repositorio = retencao.Repositorio ?? repositorio;
      PropertyChanged += retencao.NotaChanged;
      Retencoes.Add(retencao);
    }

    public class Duplicata : BasicBO
    {
      private int idContaAReceber;
      public int IdContaAReceber { get => idContaAReceber; set { if (idContaAReceber == value) return; idContaAReceber = value; Changed(Cp.IdContaAReceber); } }

      private int idNota;
      public int IdNota { get => idNota; set { if (idNota == value) return; idNota = value; Changed(Cp.IdNota); } }

      private DateTime dataVencimento;
      public DateTime DataVencimento { get => dataVencimento; set { if (dataVencimento == value) return; dataVencimento = value; Changed(Cp.DataVencimento); } }

      private int numeroParcela;
      public int NumeroParcela { get => numeroParcela; set { if (numeroParcela == value) return; numeroParcela = value; Changed(Cp.NumeroParcela); } }

      private int? idUnidadeDeNegocio;
      public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; Changed(Cp.IdUnidadeDeNegocio); } }

      private decimal valorPrincipal;
      public decimal ValorPrincipal { get => valorPrincipal; set { if (valorPrincipal == value) return; valorPrincipal = value; Changed(Cp.ValorPrincipal); } }

      private decimal valorDasRetencoes;
      public decimal ValorDasRetencoes { get => valorDasRetencoes; set { if (valorDasRetencoes == value) return; valorDasRetencoes = value; Changed(Cp.ValorDasRetencoes); } }

      private decimal valorDosAcrescimosAReceber;
      public decimal ValorDosAcrescimosAReceber { get => valorDosAcrescimosAReceber; set { if (valorDosAcrescimosAReceber == value) return; valorDosAcrescimosAReceber = value; Changed(Cp.ValorDosAcrescimosAReceber); } }

      private decimal valorDosDescontosAAplicar;
      public decimal ValorDosDescontosAAplicar { get => valorDosDescontosAAplicar; set { if (valorDosDescontosAAplicar == value) return; valorDosDescontosAAplicar = value; Changed(Cp.ValorDosDescontosAAplicar); } }

      /// <summary>
      /// Gathers every failure before throwing one exception with one line per problem, trimming
      /// the trailing newline. Example: a missing due date and a value of 0 give two lines.
      /// </summary>
      public void Valida()
      {
        var erros = new StringBuilder();
        if (DataVencimento == default(DateTime)) erros.AppendLine("Data de vencimento não informada!");
        if (ValorPrincipal <= 0M) erros.AppendLine("O valor da parcela deve ser maior que zero!");
        if (erros.Length > 0) throw new Exception(erros.ToString().TrimEnd());
      }

      /// <summary>
      /// Reacts only to the names "Id" and "Repositorio" and ignores every other change. It reads
      /// sender as an invoice, so it expects to be subscribed only to one.
      /// </summary>
      public void NotaChanged(object sender, PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          case "Id":
            // Setting IdNota in turn raises this installment's own change notification.
            IdNota = (sender as NotaFiscalDeSaidaBO).Id;
            break;
          case "Repositorio":
            repositorio = (sender as NotaFiscalDeSaidaBO).Repositorio;
            break;
        }
      }
    }

    // Um evento da NF-e na Sefaz: envio, autorização, rejeição, cancelamento, carta de correção ou averbação.
    public class Evento : BasicBO
    {
      /// <summary>
      /// Unlike Duplicata, Evento has no NotaChanged handler, so IdNota stays as last assigned.
      /// </summary>
      private int idNota;
      public int IdNota { get => idNota; set { if (idNota == value) return; idNota = value; Changed(Cp.IdNota); } }

      private DateTime dataEHora;
      public DateTime DataEHora { get => dataEHora; set { if (dataEHora == value) return; dataEHora = value; Changed(Cp.DataEHora); } }

      private string codigoSituacao;
      public string CodigoSituacao { get => codigoSituacao; set { if (codigoSituacao == value) return; codigoSituacao = value; Changed(Cp.CodigoSituacao); } }

      private string nomeEvento;
      public string NomeEvento { get => nomeEvento; set { if (nomeEvento == value) return; nomeEvento = value; Changed(Cp.NomeEvento); } }

      private string numeroProtocolo;
      public string NumeroProtocolo { get => numeroProtocolo; set { if (numeroProtocolo == value) return; numeroProtocolo = value; Changed(Cp.NumeroProtocolo); } }

      private string arquivoXml;
      public string ArquivoXml { get => arquivoXml; set { if (arquivoXml == value) return; arquivoXml = value; Changed(Cp.ArquivoXml); } }

      private string tipoDeEvento;
      public string TipoDeEvento { get => tipoDeEvento; set { if (tipoDeEvento == value) return; tipoDeEvento = value; Changed(Cp.TipoDeEvento); } }
    }

    public partial class Item : BasicBO
    {
      private decimal valorPisSt, valorCofins, valorCofinsSt, valorFrete, valorSeguro, valorOutrasDespesas, valorAcrescimosEDescontos, valorLiquido;
      private int? idContratoDeServicos;
      private string cstIcms, cstPis, cstCofins, csosn, modalidadeBcIcms, modalidadeBcIcmsSt;
      private decimal valorBcIcms, valorBcIcmsSt, valorBcIcmsUfDestino, valorBcIcmsDesonerado, valorBcPis, valorBcPisSt, valorBcCofins, valorBcCofinsSt, aliquotaIcms, aliquotaIcmsSt, aliquotaIcmsUfDestino, aliquotaIcmsInterestadual, aliquotaIcmsDesonerado, aliquotaPis, aliquotaPisSt, aliquotaCofins, aliquotaCofinsSt;
      private string motivoDesoneracaoIcms;
      private decimal percDiferimentoIcms;
      private string codigoBeneficioFiscalUF;
      private int? idImovelRural;
      private bool isIsentoDeRetencoes;
      private decimal percReducaoBcIcms;
      private string cEnqIpi, cstIpi;
      private decimal aliquotaIpi;
      private IbsCbsBO ibsCbs;
      private CodificacaoContabilBO codificacaoDoDebito, codificacaoDoCredito;
      private int? idCstIS, idClassTribIS;
      private decimal? valorBcIs, aliquotaIs, aliquotaIsEspecifica;
      private string uTribIs;
      private decimal? quantidadeTributavelIs, valorIs;
      private NotaFiscalDeSaidaBO nota;

      /// <summary>
      /// Each related id below has a cached object field; the id setter clears that cache, so the
      /// matching getter reloads.
      /// </summary>
      private int? idItem;
      private ItemDeEstoqueBO itemDeEstoque;
      private int? idContratoDeVendaDeGraos;
      private ContratoDeVendaDeGraosBO contratoDeVendaDeGraos;
      private int? idUnidadeDeMedida;
      private UnidadeDeMedidaBO unidadeDeMedida;
      private int? idLocalDeArmazenagem;
      private LocalDeArmazenagemBO localDeArmazenagem;
      private ConfirmacaoDeEntregaBO.Item itemDeConfirmacaoDeEntrega;
      private int? idLote;
      private LoteDeEstoqueBO lote;
      private int? idRomaneio;
      private string especificacoes;
      private decimal quantidade, valorTotal, valorIcms, valorIcmsSt, valorIpi, valorPis;

      // Avisa da mudança da propriedade indicada: Evt(e => e.Quantidade).
      private void Evt<T>(Expression<Func<Item, T>> propriedade) => OnPropertyChanged(((MemberExpression)propriedade.Body).Member.Name);

      /// <summary>
      /// Notifies ItemDeEstoque before IdItem, so listeners bound to the object also refresh when
      /// only the id changed.
      /// </summary>
      public int? IdItem { get => idItem; set { if (idItem == value) return; idItem = value; itemDeEstoque = null; Evt(e => e.ItemDeEstoque); Evt(e => e.IdItem); } }

      public int? IdUnidadeDeMedida { get => idUnidadeDeMedida; set { if (idUnidadeDeMedida == value) return; idUnidadeDeMedida = value; unidadeDeMedida = null; Evt(e => e.UnidadeDeMedida); Evt(e => e.IdUnidadeDeMedida); } }

      public int? IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; localDeArmazenagem = null; Evt(e => e.LocalDeArmazenagem); Evt(e => e.IdLocalDeArmazenagem); } }

      public int? IdContratoDeVendaDeGraos { get => idContratoDeVendaDeGraos; set { if (idContratoDeVendaDeGraos == value) return; idContratoDeVendaDeGraos = value; contratoDeVendaDeGraos = null; Evt(e => e.ContratoDeVendaDeGraos); Evt(e => e.IdContratoDeVendaDeGraos); } }

      public int? IdRomaneio { get => idRomaneio; set { if (idRomaneio == value) return; idRomaneio = value; Evt(e => e.IdRomaneio); } }

      public int? IdLote { get => idLote; set { if (idLote == value) return; idLote = value; lote = null; Evt(e => e.Lote); Evt(e => e.IdLote); } }

      public string Especificacoes { get => especificacoes; set { if (especificacoes == value) return; especificacoes = value; Evt(e => e.Especificacoes); } }

      /// <summary>
      /// A new quantity also changes the weight, the taxable quantity and the unit taxable value,
      /// so those names are raised too. A new property derived from Quantidade must be added to
      /// this list, or its listeners will not refresh.
      /// </summary>
      public decimal Quantidade { get => quantidade; set { if (quantidade == value) return; quantidade = value; Evt(e => e.PesoEmKg); Evt(e => e.QuantidadeTributavel); Evt(e => e.ValorUnitarioDeTributacao); Evt(e => e.Quantidade); } }

      public decimal ValorTotal { get => valorTotal; set { if (valorTotal == value) return; valorTotal = value; Evt(e => e.ValorUnitarioDeTributacao); Evt(e => e.ValorTotal); } }

      /// <summary>
      /// ICMS feeds the deferred ICMS, the due ICMS and the tax total, which are raised with it;
      /// the ICMS ST, IPI and PIS setters raise only the tax total besides themselves.
      /// </summary>
      public decimal ValorIcms { get => valorIcms; set { if (valorIcms == value) return; valorIcms = value; Evt(e => e.ValorIcmsDiferido); Evt(e => e.ValorIcmsDevido); Evt(e => e.ValorDosTributos); Evt(e => e.ValorIcms); } }

      public decimal ValorIcmsSt { get => valorIcmsSt; set { if (valorIcmsSt == value) return; valorIcmsSt = value; Evt(e => e.ValorDosTributos); Evt(e => e.ValorIcmsSt); } }

      public decimal ValorIpi { get => valorIpi; set { if (valorIpi == value) return; valorIpi = value; Evt(e => e.ValorDosTributos); Evt(e => e.ValorIpi); } }

      public decimal ValorPis { get => valorPis; set { if (valorPis == value) return; valorPis = value; Evt(e => e.ValorDosTributos); Evt(e => e.ValorPis); } }

      public LoteDeEstoqueBO Lote
      {
        get
        {
          // Loads lazily like the invoice's lookups: null when no lot is set, an exception when
          // the id finds none.
          if (lote != null || idLote == null) return lote;
          lote = repositorio.LotesDeEstoque.ConsultaLote(idLote.Value);
          if (lote == null) throw new Exception(string.Format("Lote {0} não encontrado!", idLote.Value));
          lote.Repositorio = lote.Repositorio ?? repositorio;
          return lote;
        }
      }

      /// <summary>
      /// Checks only the item's own fields and collects each failure: a blank specification, a
      /// quantity or total not above zero, or no unit of measure. Example: a quantity of 0 and a
      /// total of -1 give two lines in one exception.
      /// </summary>
      public void Valida(string vertical, NotaFiscalDeSaidaBO nota)
      {
        var erros = new StringBuilder();
        if (string.IsNullOrWhiteSpace(Especificacoes)) erros.AppendLine("Especificação do item não informada!");
        if (Quantidade <= 0M) erros.AppendLine("A quantidade deve ser maior que zero!");
        if (!IdUnidadeDeMedida.HasValue) erros.AppendLine("Unidade de medida não informada!");
        if (ValorTotal <= 0M) erros.AppendLine("O valor total deve ser maior que zero!");
        if (erros.Length > 0) throw new Exception(erros.ToString().TrimEnd());
      }
    }
  }
}
