/*
 * Holds a purchase invoice's header fields, its item lines, its withheld taxes and its referenced
 * invoices, and loads related records through the inherited repository. Each notifying setter
 * returns early when the new value equals the stored one; otherwise it stores the value and raises
 * OnPropertyChanged with a name from NomesDePropriedades, so assigning the same value raises
 * nothing. Setters of id fields that back a lazily loaded object also clear that cached object, so
 * the next read queries the repository again. AdicionaItem attaches lines and subscribes each one
 * to the invoice's PropertyChanged, so a later change of the invoice's Id or repository reaches
 * the line through Item.NotaChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Constants.VO;
using DataTransfer.DTO;
using Domain.Estoques;
using Domain.Financeiro;

namespace Domain.Compras
{
  // A parte da nota fiscal de compra com o cabeçalho, os itens, as retenções, as notas referenciadas e as consultas.
  public partial class NotaFiscalDeCompraBO : BasicBO
  {
    /// <summary>
    /// String equality here compares values and is case-sensitive, so a change of letter case alone
    /// raises the event, and null and empty count as different values.
    /// </summary>
    private string chaveDeAcesso;
    public string ChaveDeAcesso { get => chaveDeAcesso; set { if (chaveDeAcesso == value) return; chaveDeAcesso = value; OnPropertyChanged(NomesDePropriedades.ChaveDeAcesso); } }

    private string codigoDocumentoFiscalIcms;
    public string CodigoDocumentoFiscalIcms { get => codigoDocumentoFiscalIcms; set { if (codigoDocumentoFiscalIcms == value) return; codigoDocumentoFiscalIcms = value; OnPropertyChanged(NomesDePropriedades.CodigoDocumentoFiscalIcms); } }

    private string naturezaDaOperacao;
    public string NaturezaDaOperacao { get => naturezaDaOperacao; set { if (naturezaDaOperacao == value) return; naturezaDaOperacao = value; OnPropertyChanged(NomesDePropriedades.NaturezaDaOperacao); } }

    private string observacao;
    public string Observacao { get => observacao; set { if (observacao == value) return; observacao = value; OnPropertyChanged(NomesDePropriedades.Observacao); } }

    private string informacoesComplementares;
    public string InformacoesComplementares { get => informacoesComplementares; set { if (informacoesComplementares == value) return; informacoesComplementares = value; OnPropertyChanged(NomesDePropriedades.InformacoesComplementares); } }

    private int numeroNotaFiscal;
    public int NumeroNotaFiscal { get => numeroNotaFiscal; set { if (numeroNotaFiscal == value) return; numeroNotaFiscal = value; OnPropertyChanged(NomesDePropriedades.NumeroNotaFiscal); } }

    private string serieNotaFiscal;
    public string SerieNotaFiscal { get => serieNotaFiscal; set { if (serieNotaFiscal == value) return; serieNotaFiscal = value; OnPropertyChanged(NomesDePropriedades.SerieNotaFiscal); } }

    private string siglaDoEstadoDeOrigem;
    public string SiglaDoEstadoDeOrigem { get => siglaDoEstadoDeOrigem; set { if (siglaDoEstadoDeOrigem == value) return; siglaDoEstadoDeOrigem = value; OnPropertyChanged(NomesDePropriedades.SiglaDoEstadoDeOrigem); } }

    private string siglaDoEstadoDeDestino;
    public string SiglaDoEstadoDeDestino { get => siglaDoEstadoDeDestino; set { if (siglaDoEstadoDeDestino == value) return; siglaDoEstadoDeDestino = value; OnPropertyChanged(NomesDePropriedades.SiglaDoEstadoDeDestino); } }

    private string tipoDeOperacao;
    public string TipoDeOperacao { get => tipoDeOperacao; set { if (tipoDeOperacao == value) return; tipoDeOperacao = value; OnPropertyChanged(NomesDePropriedades.TipoDeOperacao); } }

    private string modalidadeFrete;
    public string ModalidadeFrete { get => modalidadeFrete; set { if (modalidadeFrete == value) return; modalidadeFrete = value; OnPropertyChanged(NomesDePropriedades.ModalidadeFrete); } }

    /// <summary>
    /// DateTime equality compares ticks only, so a value that differs from the stored one just in
    /// Kind counts as equal and raises no event.
    /// </summary>
    private DateTime dataDeEmissao;
    public DateTime DataDeEmissao { get => dataDeEmissao; set { if (dataDeEmissao == value) return; dataDeEmissao = value; OnPropertyChanged(NomesDePropriedades.DataDeEmissao); } }

    private DateTime dataDeEntrada;
    public DateTime DataDeEntrada { get => dataDeEntrada; set { if (dataDeEntrada == value) return; dataDeEntrada = value; OnPropertyChanged(NomesDePropriedades.DataDeEntrada); } }

    private DateTime dataDeVencimento;
    public DateTime DataDeVencimento { get => dataDeVencimento; set { if (dataDeVencimento == value) return; dataDeVencimento = value; OnPropertyChanged(NomesDePropriedades.DataDeVencimento); } }

    private int idAnoAgricola;
    public int IdAnoAgricola { get => idAnoAgricola; set { if (idAnoAgricola == value) return; idAnoAgricola = value; OnPropertyChanged(NomesDePropriedades.IdAnoAgricola); } }

    private int idTipoDeEntrada;
    public int IdTipoDeEntrada { get => idTipoDeEntrada; set { if (idTipoDeEntrada == value) return; idTipoDeEntrada = value; OnPropertyChanged(NomesDePropriedades.IdTipoDeEntrada); } }

    /// <summary>
    /// Nullable ids use lifted equality: setting null over null raises nothing, and going from null
    /// to a value or back counts as a change.
    /// </summary>
    private int? idEmpresa;
    public int? IdEmpresa { get => idEmpresa; set { if (idEmpresa == value) return; idEmpresa = value; OnPropertyChanged(NomesDePropriedades.IdEmpresa); } }

    private int? idInscricaoEstadual;
    public int? IdInscricaoEstadual { get => idInscricaoEstadual; set { if (idInscricaoEstadual == value) return; idInscricaoEstadual = value; OnPropertyChanged(NomesDePropriedades.IdInscricaoEstadual); } }

    private int? idUnidadeDeNegocio;
    public int? IdUnidadeDeNegocio { get => idUnidadeDeNegocio; set { if (idUnidadeDeNegocio == value) return; idUnidadeDeNegocio = value; OnPropertyChanged(NomesDePropriedades.IdUnidadeDeNegocio); } }

    private int? idNotaDeDebito;
    public int? IdNotaDeDebito { get => idNotaDeDebito; set { if (idNotaDeDebito == value) return; idNotaDeDebito = value; OnPropertyChanged(NomesDePropriedades.IdNotaDeDebito); } }

    private int? situacaoDeCompraSemOrdem;
    public int? SituacaoDeCompraSemOrdem { get => situacaoDeCompraSemOrdem; set { if (situacaoDeCompraSemOrdem == value) return; situacaoDeCompraSemOrdem = value; OnPropertyChanged(NomesDePropriedades.SituacaoDeCompraSemOrdem); } }

    /// <summary>
    /// Decimal equality ignores scale: setting 10.00M when 10.0M is stored counts as equal and
    /// raises no event.
    /// </summary>
    private decimal valorDoDesconto;
    public decimal ValorDoDesconto { get => valorDoDesconto; set { if (valorDoDesconto == value) return; valorDoDesconto = value; OnPropertyChanged(NomesDePropriedades.ValorDoDesconto); } }

    private decimal valorLiquido;
    public decimal ValorLiquido { get => valorLiquido; set { if (valorLiquido == value) return; valorLiquido = value; OnPropertyChanged(NomesDePropriedades.ValorLiquido); } }

    private decimal valorTotalDosProdutos;
    public decimal ValorTotalDosProdutos { get => valorTotalDosProdutos; set { if (valorTotalDosProdutos == value) return; valorTotalDosProdutos = value; OnPropertyChanged(NomesDePropriedades.ValorTotalDosProdutos); } }

    /// <summary>
    /// ClassificacaoContabilDTO declares no equality of its own, so this check compares references:
    /// a new instance with the same items still raises the event, while editing the stored
    /// instance's Itens raises none.
    /// </summary>
    private ClassificacaoContabilDTO classificacaoContabilDoDesconto;
    public ClassificacaoContabilDTO ClassificacaoContabilDoDesconto { get => classificacaoContabilDoDesconto; set { if (classificacaoContabilDoDesconto == value) return; classificacaoContabilDoDesconto = value; OnPropertyChanged(NomesDePropriedades.ClassificacaoContabilDoDesconto); } }

    private ClassificacaoContabilDTO classificacaoContabilDaBonificacao;
    public ClassificacaoContabilDTO ClassificacaoContabilDaBonificacao { get => classificacaoContabilDaBonificacao; set { if (classificacaoContabilDaBonificacao == value) return; classificacaoContabilDaBonificacao = value; OnPropertyChanged(NomesDePropriedades.ClassificacaoContabilDaBonificacao); } }

    private int idFornecedor;
    /// <summary>
    /// Clearing fornecedor here makes the next read of Fornecedor query the repository for the new
    /// id, instead of returning the supplier loaded for the old one.
    /// </summary>
    public int IdFornecedor { get => idFornecedor; set { if (idFornecedor == value) return; idFornecedor = value; fornecedor = null; OnPropertyChanged(NomesDePropriedades.IdFornecedor); } }

    private int? idPesagem;
    /// <summary>
    /// Same reset as IdFornecedor: pesagem is dropped, so Pesagem reloads for the new id, or
    /// returns null once the id is set to null.
    /// </summary>
    public int? IdPesagem { get => idPesagem; set { if (idPesagem == value) return; idPesagem = value; pesagem = null; OnPropertyChanged(NomesDePropriedades.IdPesagem); } }

    /// <summary>
    /// The property cannot be replaced, but the list can be changed freely. Lines added straight to
    /// it miss the IdNota, the repository and the subscription that AdicionaItem sets up, and lines
    /// removed straight from it stay subscribed.
    /// </summary>
    public List<Item> Itens { get; } = new List<Item>();

    /// <summary>
    /// Its totals are plain values that are not derived from Retencoes.Itens; nothing in this part
    /// recomputes them when retentions are added, and only RemoveRetencoes zeroes them.
    /// </summary>
    public ResumoDeRetencoes Retencoes { get; } = new ResumoDeRetencoes();

    public List<NotaReferenciada> NotasReferenciadas { get; } = new List<NotaReferenciada>();

    /// <summary>
    /// A deferred filter over Itens that runs again on each enumeration, so it reflects lines added
    /// or changed after it was read; lines whose IdItemDeImobilizado is null are left out.
    /// </summary>
    public IEnumerable<Item> ManutencoesDeAtivoFixo => Itens.Where(i => i.IdItemDeImobilizado.HasValue);

    /// <summary>
    /// Maps the stored id to one of the shared static instances of TipoDeEntradaVO; any id outside
    /// 1 to 6, including the default 0, yields NaoInformado.
    /// </summary>
    public TipoDeEntradaVO TipoDeEntrada => TipoDeEntradaVO.Tipo(IdTipoDeEntrada);

    /// <summary>
    /// Because Tipo returns the shared static instances, == compares references and works here:
    /// IdTipoDeEntrada 4 gives DevolucaoDeVenda and true, while 0 gives NaoInformado and false.
    /// </summary>
    public bool IsDevolucaoDeVenda => TipoDeEntrada == TipoDeEntradaVO.DevolucaoDeVenda;

    /// <summary>
    /// True only for IdTipoDeEntrada 5 or 6; for example, 1 maps to Compra and gives false.
    /// </summary>
    public bool IsRemessaOuTransferencia => TipoDeEntrada == TipoDeEntradaVO.Remessa || TipoDeEntrada == TipoDeEntradaVO.Transferencia;

    /// <summary>
    /// Queries the system parameter on every read with no caching, and needs repositorio to be set.
    /// The comparison is exact and case-sensitive, so a stored value that differs only in case or
    /// accent gives false.
    /// </summary>
    public bool IsVerticalAgricola => repositorio.ParametrosDeSistema.ValorDeParametro("VERTICAL") == "Agrícola";

    /// <summary>
    /// Like IsVerticalAgricola, this goes to the repository on every access instead of caching the
    /// flag.
    /// </summary>
    public bool IsValidarNotaContraOrdemDeCompra => repositorio.ParametrosDeSistema.ValorDeParametroAsBool("VALIDAR_NOTA_CONTRA_ORDEM_DE_COMPRA");

    private ClienteFornecedorBO fornecedor;
    /// <summary>
    /// The invoice's supplier, loaded on first read and kept until the IdFornecedor setter clears
    /// it.
    /// </summary>
    public ClienteFornecedorBO Fornecedor
    {
      get
      {
        if (fornecedor != null) return fornecedor;
        // Unlike Pesagem, there is no case for a missing id: if idFornecedor is still 0, the query
        // runs anyway, and a null result throws on the next line.
        fornecedor = repositorio.ClientesFornecedores.Consulta(idFornecedor);
        // A missing supplier is treated as an error rather than returned as null, so this getter
        // either returns a supplier or throws.
        if (fornecedor == null) throw new Exception("Fornecedor não encontrado!");
        // Gives the loaded supplier this invoice's repository only if it arrived without one, so
        // its own lookups can run; a repository it already holds is kept.
        fornecedor.Repositorio = fornecedor.Repositorio ?? repositorio;
        return fornecedor;
      }
    }

    private PesagemBO pesagem;
    public PesagemBO Pesagem
    {
      get
      {
        // Returns null without querying when no weighing id is set; otherwise returns the cached
        // weighing, if there is one, before querying.
        if (pesagem != null || !idPesagem.HasValue) return pesagem;
        pesagem = repositorio.Pesagens.Consulta(idPesagem.Value);
        // An id that matches no record throws with the id in the message, so a non-null IdPesagem
        // yields either a weighing or an exception.
        if (pesagem == null) throw new Exception($"Pesagem {idPesagem} não encontrada!");
        pesagem.Repositorio = pesagem.Repositorio ?? repositorio;
        return pesagem;
      }
    }

    /// <summary>
    /// Attaches a line: it copies the invoice Id into IdNota, gives the line this repository if it
    /// has none, and subscribes it to the invoice's changes. Adding the same line twice lists it
    /// twice and subscribes its handler twice.
    /// </summary>
    public void AdicionaItem(Item item)
    {
      // Copies the current Id. If Id changes later and the invoice raises PropertyChanged for
      // "Id", NotaChanged copies the new value.
      item.IdNota = Id;
      item.Repositorio = item.Repositorio ?? repositorio;
      // From here on the invoice's event holds a reference to the line, until RemoveItens
      // unsubscribes it.
      PropertyChanged += item.NotaChanged;
      Itens.Add(item);
    }

    public void RemoveItens()
    {
      // Unsubscribes before clearing: clearing first would leave nothing to iterate, and the
      // removed lines would keep receiving the invoice's changes.
      Itens.ForEach(i => PropertyChanged -= i.NotaChanged);
      Itens.Clear();
    }

    /// <summary>
    /// Unlike AdicionaItem, this makes no subscription, so the retention keeps the IdNota it had
    /// when added even if the invoice's Id changes later. It also leaves the totals in Retencoes
    /// unchanged.
    /// </summary>
    public void AdicionaRetencao(Retencao retencao)
    {
      retencao.IdNota = Id;
      retencao.Repositorio = retencao.Repositorio ?? repositorio;
      Retencoes.Itens.Add(retencao);
    }

    public void RemoveRetencoes()
    {
      Retencoes.Itens.Clear();
      // The totals are not derived from the list, so they are zeroed separately; clearing only the
      // list would leave the old totals behind.
      Retencoes.PercentagemTotal = 0M;
      Retencoes.ValorDaBaseDeCalculo = 0M;
      Retencoes.ValorTotal = 0M;
    }

    /// <summary>
    /// Referenced invoices only get appended, with no IdNota and no repository set;
    /// RemoveNotasReferenciadas just empties the list.
    /// </summary>
    public void AdicionaNotaReferenciada(NotaReferenciada notaReferenciada) => NotasReferenciadas.Add(notaReferenciada);

    public void RemoveNotasReferenciadas() => NotasReferenciadas.Clear();

    /// <summary>
    /// One line of the invoice, holding quantities, values, the purchase order link and per-tax
    /// fields for ICMS, ICMS ST, IPI, PIS and COFINS. Its notifying setters follow the same
    /// early-return pattern as the invoice's.
    /// </summary>
    public class Item : BasicBO
    {
      private int idNota;
      public int IdNota { get => idNota; set { if (idNota == value) return; idNota = value; OnPropertyChanged(NomesDePropriedades.IdNota); } }

      private string codigoDoProduto;
      public string CodigoDoProduto { get => codigoDoProduto; set { if (codigoDoProduto == value) return; codigoDoProduto = value; OnPropertyChanged(NomesDePropriedades.CodigoDoProduto); } }

      private string especificacoes;
      public string Especificacoes { get => especificacoes; set { if (especificacoes == value) return; especificacoes = value; OnPropertyChanged(NomesDePropriedades.Especificacoes); } }

      private int? idClassificaoDeProduto;
      public int? IdClassificaoDeProduto { get => idClassificaoDeProduto; set { if (idClassificaoDeProduto == value) return; idClassificaoDeProduto = value; OnPropertyChanged(NomesDePropriedades.IdClassificaoDeProduto); } }

      private int? idLote;
      public int? IdLote { get => idLote; set { if (idLote == value) return; idLote = value; OnPropertyChanged(NomesDePropriedades.IdLote); } }

      private int idUnidade;
      public int IdUnidade { get => idUnidade; set { if (idUnidade == value) return; idUnidade = value; OnPropertyChanged(NomesDePropriedades.IdUnidade); } }

      private MesDeReferenciaBO mesDeReferencia;
      public MesDeReferenciaBO MesDeReferencia { get => mesDeReferencia; set { if (mesDeReferencia == value) return; mesDeReferencia = value; OnPropertyChanged(NomesDePropriedades.MesDeReferencia); } }

      private decimal quantidade;
      public decimal Quantidade { get => quantidade; set { if (quantidade == value) return; quantidade = value; OnPropertyChanged(NomesDePropriedades.Quantidade); } }

      private decimal quantidadeDescontos;
      public decimal QuantidadeDescontos { get => quantidadeDescontos; set { if (quantidadeDescontos == value) return; quantidadeDescontos = value; OnPropertyChanged(NomesDePropriedades.QuantidadeDescontos); } }

      private decimal quantidadeLiquida;
      public decimal QuantidadeLiquida { get => quantidadeLiquida; set { if (quantidadeLiquida == value) return; quantidadeLiquida = value; OnPropertyChanged(NomesDePropriedades.QuantidadeLiquida); } }

      private decimal valor;
      public decimal Valor { get => valor; set { if (valor == value) return; valor = value; OnPropertyChanged(NomesDePropriedades.Valor); } }

      private decimal valorAcrescimosEDescontos;
      public decimal ValorAcrescimosEDescontos { get => valorAcrescimosEDescontos; set { if (valorAcrescimosEDescontos == value) return; valorAcrescimosEDescontos = value; OnPropertyChanged(NomesDePropriedades.ValorAcrescimosEDescontos); } }

      private decimal valorDesconto;
      public decimal ValorDesconto { get => valorDesconto; set { if (valorDesconto == value) return; valorDesconto = value; OnPropertyChanged(NomesDePropriedades.ValorDesconto); } }

      private decimal valorFinalLiquido;
      public decimal ValorFinalLiquido { get => valorFinalLiquido; set { if (valorFinalLiquido == value) return; valorFinalLiquido = value; OnPropertyChanged(NomesDePropriedades.ValorFinalLiquido); } }

      private decimal valorFrete;
      public decimal ValorFrete { get => valorFrete; set { if (valorFrete == value) return; valorFrete = value; OnPropertyChanged(NomesDePropriedades.ValorFrete); } }

      private decimal valorLiquido;
      public decimal ValorLiquido { get => valorLiquido; set { if (valorLiquido == value) return; valorLiquido = value; OnPropertyChanged(NomesDePropriedades.ValorLiquido); } }

      private decimal valorOutrasDespesas;
      public decimal ValorOutrasDespesas { get => valorOutrasDespesas; set { if (valorOutrasDespesas == value) return; valorOutrasDespesas = value; OnPropertyChanged(NomesDePropriedades.ValorOutrasDespesas); } }

      private decimal valorRateioFrete;
      public decimal ValorRateioFrete { get => valorRateioFrete; set { if (valorRateioFrete == value) return; valorRateioFrete = value; OnPropertyChanged(NomesDePropriedades.ValorRateioFrete); } }

      private decimal valorSeguro;
      public decimal ValorSeguro { get => valorSeguro; set { if (valorSeguro == value) return; valorSeguro = value; OnPropertyChanged(NomesDePropriedades.ValorSeguro); } }

      private decimal valorUnitario;
      public decimal ValorUnitario { get => valorUnitario; set { if (valorUnitario == value) return; valorUnitario = value; OnPropertyChanged(NomesDePropriedades.ValorUnitario); } }

      private int? idItemDeOrdemDeCompra;
      /// <summary>
      /// Clearing idOrdemDeCompra makes IdOrdemDeCompra look up the order again for the new item;
      /// no separate event is raised for IdOrdemDeCompra.
      /// </summary>
      public int? IdItemDeOrdemDeCompra { get => idItemDeOrdemDeCompra; set { if (idItemDeOrdemDeCompra == value) return; idItemDeOrdemDeCompra = value; idOrdemDeCompra = null; OnPropertyChanged(NomesDePropriedades.IdItemDeOrdemDeCompra); } }

      // A ordem de compra da linha é a que contém o seu item de ordem de compra.
      private int? idOrdemDeCompra;
      /// <summary>
      /// Read-only and derived: null when no purchase order item is linked, otherwise looked up
      /// once through the repository and then cached.
      /// </summary>
      public int? IdOrdemDeCompra
      {
        get
        {
          // Returns the cached order id, or returns null without querying when no order item is
          // linked.
          if (idOrdemDeCompra != null || !idItemDeOrdemDeCompra.HasValue) return idOrdemDeCompra;
          idOrdemDeCompra = repositorio.OrdensDeCompras.ConsultaIdDaOrdemDoItem(idItemDeOrdemDeCompra.Value);
          // A linked item whose order is not found throws, so a non-null IdItemDeOrdemDeCompra
          // yields either an order id or an exception.
          if (idOrdemDeCompra == null) throw new Exception($"Item de ordem de compra {idItemDeOrdemDeCompra} não encontrado!");
          return idOrdemDeCompra;
        }
      }

      private int? idMoedaDaOrdemDeCompra;
      public int? IdMoedaDaOrdemDeCompra { get => idMoedaDaOrdemDeCompra; set { if (idMoedaDaOrdemDeCompra == value) return; idMoedaDaOrdemDeCompra = value; OnPropertyChanged(NomesDePropriedades.IdMoedaDaOrdemDeCompra); } }

      private int? idUnidadeDeMedidaDaOrdemDeCompra;
      public int? IdUnidadeDeMedidaDaOrdemDeCompra { get => idUnidadeDeMedidaDaOrdemDeCompra; set { if (idUnidadeDeMedidaDaOrdemDeCompra == value) return; idUnidadeDeMedidaDaOrdemDeCompra = value; OnPropertyChanged(NomesDePropriedades.IdUnidadeDeMedidaDaOrdemDeCompra); } }

      private string numeroDoPedido;
      public string NumeroDoPedido { get => numeroDoPedido; set { if (numeroDoPedido == value) return; numeroDoPedido = value; OnPropertyChanged(NomesDePropriedades.NumeroDoPedido); } }

      private decimal valorUnitarioMedioDaOrdemDeCompra;
      public decimal ValorUnitarioMedioDaOrdemDeCompra { get => valorUnitarioMedioDaOrdemDeCompra; set { if (valorUnitarioMedioDaOrdemDeCompra == value) return; valorUnitarioMedioDaOrdemDeCompra = value; OnPropertyChanged(NomesDePropriedades.ValorUnitarioMedioDaOrdemDeCompra); } }

      private decimal aliquotaIcms;
      public decimal AliquotaIcms { get => aliquotaIcms; set { if (aliquotaIcms == value) return; aliquotaIcms = value; OnPropertyChanged(NomesDePropriedades.AliquotaIcms); } }

      private string cstIcmsOrigem;
      public string CstIcmsOrigem { get => cstIcmsOrigem; set { if (cstIcmsOrigem == value) return; cstIcmsOrigem = value; OnPropertyChanged(NomesDePropriedades.CstIcmsOrigem); } }

      private decimal valorBcIcms;
      public decimal ValorBcIcms { get => valorBcIcms; set { if (valorBcIcms == value) return; valorBcIcms = value; OnPropertyChanged(NomesDePropriedades.ValorBcIcms); } }

      private decimal valorIcms;
      public decimal ValorIcms { get => valorIcms; set { if (valorIcms == value) return; valorIcms = value; OnPropertyChanged(NomesDePropriedades.ValorIcms); } }

      private decimal aliquotaIcmsSt;
      public decimal AliquotaIcmsSt { get => aliquotaIcmsSt; set { if (aliquotaIcmsSt == value) return; aliquotaIcmsSt = value; OnPropertyChanged(NomesDePropriedades.AliquotaIcmsSt); } }

      private decimal valorBcIcmsSt;
      public decimal ValorBcIcmsSt { get => valorBcIcmsSt; set { if (valorBcIcmsSt == value) return; valorBcIcmsSt = value; OnPropertyChanged(NomesDePropriedades.ValorBcIcmsSt); } }

      private decimal valorIcmsSt;
      public decimal ValorIcmsSt { get => valorIcmsSt; set { if (valorIcmsSt == value) return; valorIcmsSt = value; OnPropertyChanged(NomesDePropriedades.ValorIcmsSt); } }

      private decimal valorIpi;
      public decimal ValorIpi { get => valorIpi; set { if (valorIpi == value) return; valorIpi = value; OnPropertyChanged(NomesDePropriedades.ValorIpi); } }

      private decimal aliquotaPis;
      public decimal AliquotaPis { get => aliquotaPis; set { if (aliquotaPis == value) return; aliquotaPis = value; OnPropertyChanged(NomesDePropriedades.AliquotaPis); } }

      private string cstPis;
      public string CstPis { get => cstPis; set { if (cstPis == value) return; cstPis = value; OnPropertyChanged(NomesDePropriedades.CstPis); } }

      private decimal valorBcPis;
      public decimal ValorBcPis { get => valorBcPis; set { if (valorBcPis == value) return; valorBcPis = value; OnPropertyChanged(NomesDePropriedades.ValorBcPis); } }

      private decimal valorPis;
      public decimal ValorPis { get => valorPis; set { if (valorPis == value) return; valorPis = value; OnPropertyChanged(NomesDePropriedades.ValorPis); } }

      private decimal aliquotaPisSt;
      public decimal AliquotaPisSt { get => aliquotaPisSt; set { if (aliquotaPisSt == value) return; aliquotaPisSt = value; OnPropertyChanged(NomesDePropriedades.AliquotaPisSt); } }

      private decimal valorBcPisSt;
      public decimal ValorBcPisSt { get => valorBcPisSt; set { if (valorBcPisSt == value) return; valorBcPisSt = value; OnPropertyChanged(NomesDePropriedades.ValorBcPisSt); } }

      private decimal valorPisSt;
      public decimal ValorPisSt { get => valorPisSt; set { if (valorPisSt == value) return; valorPisSt = value; OnPropertyChanged(NomesDePropriedades.ValorPisSt); } }

      private decimal aliquotaCofins;
      public decimal AliquotaCofins { get => aliquotaCofins; set { if (aliquotaCofins == value) return; aliquotaCofins = value; OnPropertyChanged(NomesDePropriedades.AliquotaCofins); } }

      private string cstCofins;
      public string CstCofins { get => cstCofins; set { if (cstCofins == value) return; cstCofins = value; OnPropertyChanged(NomesDePropriedades.CstCofins); } }

      private decimal valorBcCofins;
      public decimal ValorBcCofins { get => valorBcCofins; set { if (valorBcCofins == value) return; valorBcCofins = value; OnPropertyChanged(NomesDePropriedades.ValorBcCofins); } }

      private decimal valorCofins;
      public decimal ValorCofins { get => valorCofins; set { if (valorCofins == value) return; valorCofins = value; OnPropertyChanged(NomesDePropriedades.ValorCofins); } }

      private decimal aliquotaCofinsSt;
      public decimal AliquotaCofinsSt { get => aliquotaCofinsSt; set { if (aliquotaCofinsSt == value) return; aliquotaCofinsSt = value; OnPropertyChanged(NomesDePropriedades.AliquotaCofinsSt); } }

      private decimal valorBcCofinsSt;
      public decimal ValorBcCofinsSt { get => valorBcCofinsSt; set { if (valorBcCofinsSt == value) return; valorBcCofinsSt = value; OnPropertyChanged(NomesDePropriedades.ValorBcCofinsSt); } }

      private decimal valorCofinsSt;
      public decimal ValorCofinsSt { get => valorCofinsSt; set { if (valorCofinsSt == value) return; valorCofinsSt = value; OnPropertyChanged(NomesDePropriedades.ValorCofinsSt); } }

      private bool geraCreditoIcms;
      public bool GeraCreditoIcms { get => geraCreditoIcms; set { if (geraCreditoIcms == value) return; geraCreditoIcms = value; OnPropertyChanged(NomesDePropriedades.GeraCreditoIcms); } }

      private bool geraCreditoIcmsSt;
      public bool GeraCreditoIcmsSt { get => geraCreditoIcmsSt; set { if (geraCreditoIcmsSt == value) return; geraCreditoIcmsSt = value; OnPropertyChanged(NomesDePropriedades.GeraCreditoIcmsSt); } }

      private bool geraCreditoIpi;
      public bool GeraCreditoIpi { get => geraCreditoIpi; set { if (geraCreditoIpi == value) return; geraCreditoIpi = value; OnPropertyChanged(NomesDePropriedades.GeraCreditoIpi); } }

      private string cfopEntrada;
      public string CfopEntrada { get => cfopEntrada; set { if (cfopEntrada == value) return; cfopEntrada = value; OnPropertyChanged(NomesDePropriedades.CfopEntrada); } }

      private string cstIcmsDestino;
      public string CstIcmsDestino { get => cstIcmsDestino; set { if (cstIcmsDestino == value) return; cstIcmsDestino = value; OnPropertyChanged(NomesDePropriedades.CstIcmsDestino); } }

      private int? idItemDeImobilizado;
      public int? IdItemDeImobilizado { get => idItemDeImobilizado; set { if (idItemDeImobilizado == value) return; idItemDeImobilizado = value; OnPropertyChanged(NomesDePropriedades.IdItemDeImobilizado); } }

      private string especialidade;
      public string Especialidade { get => especialidade; set { if (especialidade == value) return; especialidade = value; OnPropertyChanged(NomesDePropriedades.Especialidade); } }

      private int leituraHorimetro;
      public int LeituraHorimetro { get => leituraHorimetro; set { if (leituraHorimetro == value) return; leituraHorimetro = value; OnPropertyChanged(NomesDePropriedades.LeituraHorimetro); } }

      private string destino;
      public string Destino { get => destino; set { if (destino == value) return; destino = value; OnPropertyChanged(NomesDePropriedades.Destino); } }

      private int? idLocalDeArmazenagem;
      public int? IdLocalDeArmazenagem { get => idLocalDeArmazenagem; set { if (idLocalDeArmazenagem == value) return; idLocalDeArmazenagem = value; OnPropertyChanged(NomesDePropriedades.IdLocalDeArmazenagem); } }

      private ClassificacaoContabilDTO classificacaoContabil;
      public ClassificacaoContabilDTO ClassificacaoContabil { get => classificacaoContabil; set { if (classificacaoContabil == value) return; classificacaoContabil = value; OnPropertyChanged(NomesDePropriedades.ClassificacaoContabil); } }

      private int? idItem;
      /// <summary>
      /// Dropping the cached stock item makes ItemDeEstoque reload for the new id.
      /// </summary>
      public int? IdItem { get => idItem; set { if (idItem == value) return; idItem = value; itemDeEstoque = null; OnPropertyChanged(NomesDePropriedades.IdItem); } }

      private ItemDeEstoqueBO itemDeEstoque;
      public ItemDeEstoqueBO ItemDeEstoque
      {
        get
        {
          // Same lazy pattern as Pesagem: null without a query when IdItem is null, and cached
          // after the first successful load.
          if (itemDeEstoque != null || !idItem.HasValue) return itemDeEstoque;
          itemDeEstoque = repositorio.ItensDeEstoque.Consulta(idItem.Value);
          // A missing stock item throws; a loaded one then gets this line's repository if it has
          // none.
          if (itemDeEstoque == null) throw new Exception($"Item de estoque {idItem} não encontrado!");
          itemDeEstoque.Repositorio = itemDeEstoque.Repositorio ?? repositorio;
          return itemDeEstoque;
        }
      }

      /// <summary>
      /// Checks the line on its own and collects every failure, one per line of text, before
      /// throwing a single exception with all of them; nothing is thrown when all checks pass. For
      /// example, Quantidade 0, IdUnidade 0 and a filled CFOP give a two-line message.
      /// </summary>
      public void Valida(NotaFiscalDeCompraBO nota)
      {
        var erros = new StringBuilder();
        // Zero and negative quantities both fail.
        if (Quantidade <= 0M) erros.AppendLine("A quantidade deve ser maior que zero!");
        // 0 is the default of IdUnidade, so a line whose unit was never set fails here.
        if (IdUnidade == 0) erros.AppendLine("Unidade não informada!");
        // IsNullOrWhiteSpace rejects a null, an empty or an all-blank CFOP alike.
        if (string.IsNullOrWhiteSpace(CfopEntrada)) erros.AppendLine("CFOP de entrada não informado!");
        // Throwing only after every check has run lets the caller report all problems of the line
        // at once.
        if (erros.Length > 0) throw new Exception(erros.ToString());
      }

      /// <summary>
      /// Handler subscribed by AdicionaItem; it keeps IdNota and the repository in step with the
      /// invoice and ignores every other property name.
      /// </summary>
      public void NotaChanged(object sender, PropertyChangedEventArgs e)
      {
        switch (e.PropertyName)
        {
          case "Id":
            // The sender is the invoice whose event fired; the as cast gives null for any other
            // sender type, and the member access would then throw.
            IdNota = (sender as NotaFiscalDeCompraBO).Id;
            break;
          case "Repositorio":
            // Assigns the inherited field directly, so the line takes the invoice's repository
            // even if it already had one, unlike AdicionaItem, which only fills in a missing one.
            repositorio = (sender as NotaFiscalDeCompraBO).Repositorio;
            break;
        }
      }
    }

    /// <summary>
    /// Plain holder with no change notification; its three totals are independent values not
    /// computed from Itens, so code that changes Itens must keep them in step.
    /// </summary>
    public class ResumoDeRetencoes
    {
      public decimal PercentagemTotal { get; set; }
      public decimal ValorDaBaseDeCalculo { get; set; }
      public decimal ValorTotal { get; set; }
      public List<Retencao> Itens { get; } = new List<Retencao>();
    }

    /// <summary>
    /// One withheld tax with its name, percentage and amount; AdicionaRetencao sets its IdNota from
    /// the invoice.
    /// </summary>
    public class Retencao : BasicBO
    {
      private int idNota;
      public int IdNota { get => idNota; set { if (idNota == value) return; idNota = value; OnPropertyChanged(NomesDePropriedades.IdNota); } }

      private string nomeDoImposto;
      public string NomeDoImposto { get => nomeDoImposto; set { if (nomeDoImposto == value) return; nomeDoImposto = value; OnPropertyChanged(NomesDePropriedades.NomeDoImposto); } }

      private decimal percentagem;
      public decimal Percentagem { get => percentagem; set { if (percentagem == value) return; percentagem = value; OnPropertyChanged(NomesDePropriedades.Percentagem); } }

      private decimal valor;
      public decimal Valor { get => valor; set { if (valor == value) return; valor = value; OnPropertyChanged(NomesDePropriedades.Valor); } }
    }

    /// <summary>
    /// Refers to another invoice through either a supplier invoice id or an outgoing invoice id;
    /// both are nullable.
    /// </summary>
    public class NotaReferenciada : BasicBO
    {
      private int? idNotaDeFornecedorReferenciada;
      public int? IdNotaDeFornecedorReferenciada { get => idNotaDeFornecedorReferenciada; set { if (idNotaDeFornecedorReferenciada == value) return; idNotaDeFornecedorReferenciada = value; OnPropertyChanged(NomesDePropriedades.IdNotaDeFornecedorReferenciada); } }

      private int? idNotaDeSaidaReferenciada;
      public int? IdNotaDeSaidaReferenciada { get => idNotaDeSaidaReferenciada; set { if (idNotaDeSaidaReferenciada == value) return; idNotaDeSaidaReferenciada = value; OnPropertyChanged(NomesDePropriedades.IdNotaDeSaidaReferenciada); } }
    }
  }
}
