namespace DataTransfer.DTO
{
  // Nomeado por IMovimentoContabilReader; nada da biblioteca lê os seus campos.
  public class MovimentoContabilDTO
  {
  }
}
