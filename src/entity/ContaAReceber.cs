namespace Domain.entity
{
  // Entidade da camada de dados nomeada por ILancamentoContabilRepository; a biblioteca não lê os seus campos.
  public class ContaAReceber
  {
  }
}
