/*
 * An empty BasicBO subclass that holds an empty nested BasicBO, Partida.
 */
namespace Domain.IRPF
{
  public class LancamentoIRPFBO : BasicBO
  {
    public class Partida : BasicBO
    {
    }
  }
}
