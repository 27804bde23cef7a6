/*
 * Adds nothing to BasicBO beyond its Id, repository and notifications.
 */
namespace Domain.Administracao
{
  public class ModeloDeDocumentoBO : BasicBO
  {
  }
}
