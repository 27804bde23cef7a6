/*
 * Holds a sales order's total value, raising a change notice only when it changes.
 */
using Infra.repositorios.repUtils;

namespace Domain.Vendas
{
  public class PedidoDeVendaBO : BasicBO
  {
    private decimal valorTotal;
    public decimal ValorTotal { get => valorTotal; set { if (valorTotal == value) return; valorTotal = value; OnPropertyChanged(PropertyNames.ValorTotal); } }
  }
}
