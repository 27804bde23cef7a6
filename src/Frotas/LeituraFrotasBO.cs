/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Frotas
{
  public class LeituraFrotasBO : BasicBO
  {
  }
}
