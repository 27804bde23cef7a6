/*
 * An empty business object; everything comes from BasicBO.
 */
namespace Domain.Compras
{
  public class EntregaDeCompraBO : BasicBO
  {
  }
}
