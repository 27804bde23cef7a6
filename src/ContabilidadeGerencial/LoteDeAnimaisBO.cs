/*
 * Inherits all members from BasicBO and adds none.
 */
namespace Domain.ContabilidadeGerencial
{
  public class LoteDeAnimaisBO : BasicBO
  {
  }
}
