/*
 * An empty BasicBO subclass.
 */
namespace Domain.ContabilidadeGerencial
{
  public class ContaContabilBO : BasicBO
  {
  }
}
