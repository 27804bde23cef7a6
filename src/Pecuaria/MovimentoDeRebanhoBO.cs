/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Pecuaria
{
  public class MovimentoDeRebanhoBO : BasicBO
  {
  }
}
