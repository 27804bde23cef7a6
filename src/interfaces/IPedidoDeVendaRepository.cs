/*
 * Declares a lookup of a single sales order by its id.
 */
using Domain.Vendas;

namespace Domain.interfaces
{
  public interface IPedidoDeVendaRepository
  {
    PedidoDeVendaBO Consulta(int idPedido);
  }
}
