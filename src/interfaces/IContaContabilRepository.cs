using Domain.ContabilidadeGerencial;

namespace Domain.interfaces
{
  public interface IContaContabilRepository
  {
    // A conta indicada no parâmetro de sistema; null quando o parâmetro não está preenchido.
    ContaContabilBO ConsultaContaParametrizada(string nomeDoParametro);
  }
}
