/*
 * An empty BasicBO subclass with only the inherited members.
 */
namespace Domain.Compras
{
  public class MapaDeCotacoesBO : BasicBO
  {
  }
}
