/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Packing
{
  public class MetaDeProducaoPackingBO : BasicBO
  {
  }
}
