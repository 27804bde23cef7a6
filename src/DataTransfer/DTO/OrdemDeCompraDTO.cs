/*
 * Carries a purchase order as the edit screen sends it. It holds the header, three addresses,
 * amounts, optional links, the items with the requisition items each one serves, and the
 * installments. It is data only, and Total and the currency values are carried as sent, not
 * recomputed. Itens, Parcelas and each item's Origens start as empty lists, so they can be
 * enumerated unless someone sets them to null.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  // A ordem de compra como a tela de edição a envia.
  public class OrdemDeCompraDTO
  {
    public int IdOrdem { get; set; }
    public string TipoDeOrdem { get; set; }
    public DateTime Data { get; set; }
    /// <summary>
    /// Empresa and Fornecedor carry only an Id through Cadastro.
    /// </summary>
    public Cadastro Empresa { get; set; }
    public Cadastro Fornecedor { get; set; }
    public EnderecoDTO EnderecoDeEntrega { get; set; }
    public EnderecoDTO EnderecoDeFaturamento { get; set; }
    public EnderecoDTO EnderecoDeCobranca { get; set; }
    public string Roteiro { get; set; }
    public string InscricaoEstadual { get; set; }
    public string CondicaoDePagamento { get; set; }
    public string DadosBancarios { get; set; }
    public string FormaDePagamento { get; set; }
    public string NumeroDoPedido { get; set; }
    public string Observacoes { get; set; }
    public string PrazoDeEntrega { get; set; }
    public string Tag1 { get; set; }
    public string Titulo { get; set; }
    public decimal Desconto { get; set; }
    public decimal Total { get; set; }
    public decimal ValorAtualEmMoedaCorrente { get; set; }
    public decimal ValorDaVariacaoCambial { get; set; }
    public decimal ValorLiquidoEmMoedaCorrente { get; set; }
    public decimal VariacaoPercentualPermitida { get; set; }
    public int? IdAnoAgricola { get; set; }
    public int? IdCliente { get; set; }
    public int? IdCultura { get; set; }
    public int? IdEmpenho { get; set; }
    public int? IdMapa { get; set; }
    public int? IdUnidadeDeNegocio { get; set; }
    /// <summary>
    /// IdMoeda is non-nullable and reads 0 when absent, while the optional ids above are nullable.
    /// </summary>
    public int IdMoeda { get; set; }
    public bool IsContratoDeServicosInterno { get; set; }
    public bool Aprovar { get; set; }
    public List<Item> Itens { get; set; } = new List<Item>();
    public List<Parcela> Parcelas { get; set; } = new List<Parcela>();
    /// <summary>
    /// DocumentoEmMoedaEstrangeira has no initializer and stays null unless set.
    /// </summary>
    public DocumentoEmMoedaEstrangeiraDTO DocumentoEmMoedaEstrangeira { get; set; }

    public class Cadastro
    {
      public int Id { get; set; }
    }

    public class Item
    {
      public int Id { get; set; }
      /// <summary>
      /// Item.IdOrdem and Parcela.IdOrdemDeCompra repeat the parent id, and nothing here keeps them
      /// equal to IdOrdem.
      /// </summary>
      public int IdOrdem { get; set; }
      public int IdUnidadeDeMedida { get; set; }
      public int? IdItemDeEstoque { get; set; }
      public int? IdItemDeImobilizado { get; set; }
      public int? IdOperacaoAgricola { get; set; }
      public int? IdCultura { get; set; }
      public string NomeDoItem { get; set; }
      public string Especificacao { get; set; }
      public string Referencia { get; set; }
      public string ReferenciaAlternativa { get; set; }
      public string Aplicacao { get; set; }
      public string Destino { get; set; }
      public string Prioridade { get; set; }
      public string Observacoes { get; set; }
      public decimal Quantidade { get; set; }
      /// <summary>
      /// PrecoUnitario is the only nullable amount on the item, so a missing price stays distinct
      /// from a zero price.
      /// </summary>
      public decimal? PrecoUnitario { get; set; }
      public decimal ValorBruto { get; set; }
      public decimal Desconto { get; set; }
      public decimal ValorRateioDesconto { get; set; }
      public decimal ValorDaCompra { get; set; }
      public decimal ValorUnitarioMedio { get; set; }
      public decimal ValorNaoReembolsavel { get; set; }
      /// <summary>
      /// Each origin links this item to one requisition item with a quantity, and nothing here
      /// checks their sum against Quantidade.
      /// </summary>
      public List<OrigemDeItem> Origens { get; set; } = new List<OrigemDeItem>();
    }

    // O item de requisição de compra atendido pelo item da ordem.
    public class OrigemDeItem
    {
      public int Id { get; set; }
      public int IdItemDeOrdem { get; set; }
      public int IdItemDeRequisicao { get; set; }
      public decimal Quantidade { get; set; }
    }

    public class Parcela
    {
      public int IdParcela { get; set; }
      public int IdOrdemDeCompra { get; set; }
      public int NumeroParcela { get; set; }
      public DateTime DataVencimento { get; set; }
      /// <summary>
      /// MesDeReferencia is a nullable DateTime here, whereas the integration DTO sends it as text.
      /// </summary>
      public DateTime? MesDeReferencia { get; set; }
      public decimal Valor { get; set; }
    }
  }
}
