/*
 * Lists purchase orders by id and finds an item's order id, which may be null.
 */
using System.Collections.Generic;
using Domain.Compras;

namespace Domain.interfaces
{
  public interface IOrdemDeCompraRepository
  {
    List<OrdemDeCompraBO> ListaOrdens(IEnumerable<int> idsOrdens);
    int? ConsultaIdDaOrdemDoItem(int idItemDaOrdem);
  }
}
