/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Racoes
{
  public class InventarioDeRacoesEmGranjaBO : BasicBO
  {
  }
}
