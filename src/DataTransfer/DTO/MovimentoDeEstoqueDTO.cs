namespace DataTransfer.DTO
{
  // Nomeado por IMovimentoDeEstoqueRepository; nada da biblioteca lê os seus campos.
  public class MovimentoDeEstoqueDTO
  {
  }
}
