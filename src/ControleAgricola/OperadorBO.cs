/*
 * An empty subclass; only BasicBO's members.
 */
namespace Domain.ControleAgricola
{
  public class OperadorBO : BasicBO
  {
  }
}
