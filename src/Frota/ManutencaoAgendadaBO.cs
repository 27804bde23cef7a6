/*
 * An empty BasicBO subclass that adds no members of its own.
 */
namespace Domain.Frota
{
  public class ManutencaoAgendadaBO : BasicBO
  {
  }
}
