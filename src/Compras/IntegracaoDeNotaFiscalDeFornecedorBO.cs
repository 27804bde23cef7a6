/*
 * Adds no members of its own to what BasicBO provides.
 */
namespace Domain.Compras
{
  public class IntegracaoDeNotaFiscalDeFornecedorBO : BasicBO
  {
  }
}
