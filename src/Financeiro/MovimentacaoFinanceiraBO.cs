/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Financeiro
{
  public class MovimentacaoFinanceiraBO : BasicBO
  {
  }
}
