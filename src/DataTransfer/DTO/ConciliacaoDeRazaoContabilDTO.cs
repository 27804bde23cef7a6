namespace DataTransfer.DTO
{
  // Nomeado por ILancamentoContabilRepository.SalvaConciliacao; nada da biblioteca lê os seus campos.
  public class ConciliacaoDeRazaoContabilDTO
  {
  }
}
