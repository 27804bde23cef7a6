/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Vendas
{
  public class SituacaoTributariaBO : BasicBO
  {
  }
}
