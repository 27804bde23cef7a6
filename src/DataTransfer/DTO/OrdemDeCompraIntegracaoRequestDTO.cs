/*
 * Carries a purchase order as the API sends it. It mirrors the screen DTO, but Data, the
 * installment dates and the exchange reference date are strings, so parsing falls to whatever
 * consumes it. Itens and Parcelas start as empty lists, while Cambio and each item's Origens start
 * null.
 */
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  // A ordem de compra como a integração (API) a envia: datas em texto, câmbio opcional.
  public class OrdemDeCompraIntegracaoRequestDTO
  {
    public int IdOrdem { get; set; }
    public int IdEmpresa { get; set; }
    public int IdFornecedor { get; set; }
    public int? IdInscricaoEstadual { get; set; }
    public int? IdAnoAgricola { get; set; }
    public int? IdCultura { get; set; }
    public int? IdMapa { get; set; }
    public int? IdCentroDeInvestimento { get; set; }
    /// <summary>
    /// SituacaoDoCambioAtual is a nullable int whose values are not defined in this class.
    /// </summary>
    public int? SituacaoDoCambioAtual { get; set; }
    public string TipoDeOrdem { get; set; }
    /// <summary>
    /// Data is text, so an unparseable date reaches the consumer unchecked.
    /// </summary>
    public string Data { get; set; }
    public EnderecoDTO EnderecoDeEntrega { get; set; }
    public EnderecoDTO EnderecoDeFaturamento { get; set; }
    public EnderecoDTO EnderecoDeCobranca { get; set; }
    public string CondicaoDePagamento { get; set; }
    public string DadosBancarios { get; set; }
    public string FormaDePagamento { get; set; }
    public string NumeroDoPedido { get; set; }
    public string Observacoes { get; set; }
    public string PrazoDeEntrega { get; set; }
    public string Titulo { get; set; }
    public decimal ValorDoDesconto { get; set; }
    public decimal ValorLiquido { get; set; }
    public decimal VariacaoPercentualPermitida { get; set; }
    public bool IsPreAprovada { get; set; }
    /// <summary>
    /// Cambio stays null when the sender supplies no currency, rate or reference date.
    /// </summary>
    public CambioDTO Cambio { get; set; }
    public List<ItemDTO> Itens { get; set; } = new List<ItemDTO>();
    public List<ParcelaDTO> Parcelas { get; set; } = new List<ParcelaDTO>();

    public class CambioDTO
    {
      public int IdMoeda { get; set; }
      public string DataDeReferencia { get; set; }
      /// <summary>
      /// TaxaDeCambio is non-nullable and reads 0 if it is left out of a Cambio that is present.
      /// </summary>
      public decimal TaxaDeCambio { get; set; }
    }

    public class ItemDTO
    {
      public int Id { get; set; }
      public int IdUnidadeDeMedida { get; set; }
      public int? IdItemDeEstoque { get; set; }
      public int? IdItemDeImobilizado { get; set; }
      public int? IdOperacaoAgricola { get; set; }
      public int? IdCultura { get; set; }
      public string NomeDoProduto { get; set; }
      public string EspecificacoesAdicionais { get; set; }
      public string Referencia { get; set; }
      public string ReferenciaAlternativa { get; set; }
      public string Aplicacao { get; set; }
      public string Destino { get; set; }
      public string Prioridade { get; set; }
      public decimal Quantidade { get; set; }
      public decimal? PrecoUnitario { get; set; }
      public decimal ValorBruto { get; set; }
      public decimal ValorDoDesconto { get; set; }
      public decimal ValorRateioDesconto { get; set; }
      public decimal ValorLiquido { get; set; }
      /// <summary>
      /// Unlike the screen DTO, Origens has no initializer, so an item may arrive with null.
      /// </summary>
      public List<OrigemDTO> Origens { get; set; }
    }

    public class OrigemDTO
    {
      /// <summary>
      /// IdOrigem is a plain int and reads 0 when the sender does not send it.
      /// </summary>
      public int IdOrigem { get; set; }
      public int IdItemDeRequisicao { get; set; }
      public decimal Quantidade { get; set; }
    }

    public class ParcelaDTO
    {
      public int NumeroParcela { get; set; }
      /// <summary>
      /// DataVencimento is text with no format fixed here.
      /// </summary>
      public string DataVencimento { get; set; }
      // "yyyy-MM" ou "yyyyMM".
      public string MesDeReferencia { get; set; }
      public decimal Valor { get; set; }
    }
  }
}
