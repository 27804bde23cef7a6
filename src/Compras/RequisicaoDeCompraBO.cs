/*
 * Inherits everything from BasicBO and adds nothing itself.
 */
namespace Domain.Compras
{
  public class RequisicaoDeCompraBO : BasicBO
  {
  }
}
