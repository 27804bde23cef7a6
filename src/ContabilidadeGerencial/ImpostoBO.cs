/*
 * Declares nothing beyond what BasicBO supplies.
 */
namespace Domain.ContabilidadeGerencial
{
  public class ImpostoBO : BasicBO
  {
  }
}
