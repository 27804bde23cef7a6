/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Servicos
{
  public class LoteDeRPSBO : BasicBO
  {
  }
}
