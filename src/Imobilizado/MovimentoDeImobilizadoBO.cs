/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Imobilizado
{
  public class MovimentoDeImobilizadoBO : BasicBO
  {
  }
}
