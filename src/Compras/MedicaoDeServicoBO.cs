/*
 * Declares no members; Id, repository and notifications come from BasicBO.
 */
namespace Domain.Compras
{
  public class MedicaoDeServicoBO : BasicBO
  {
  }
}
