/*
 * Adds nothing to BasicBO; only inherited members.
 */
namespace Domain.ContabilidadeGerencial
{
  public class AnoAgricolaBO : BasicBO
  {
  }
}
