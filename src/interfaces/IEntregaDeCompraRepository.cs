/*
 * Declares purchase-delivery lookups: the deliveries of one purchase order, and delivered totals
 * per order item for several item ids.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Compras;

namespace Domain.interfaces
{
  public interface IEntregaDeCompraRepository
  {
    List<EntregaDeCompraBO> ListaEntregasDeOrdemDeCompra(int idOrdem);
    List<TotalEntreguePorItemDeOrdemDeCompraDTO> ListaTotaisEntreguesPorItemDeOrdem(IEnumerable<int> idsItensDeOrdem);
  }
}
