/*
 * Pairs the ordered and delivered quantities of one purchase order item.
 */
namespace DataTransfer.DTO
{
  public class TotalEntreguePorItemDeOrdemDeCompraDTO
  {
    public decimal QuantidadePedida { get; set; }
    public decimal QuantidadeEntregue { get; set; }
  }
}
