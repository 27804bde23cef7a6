namespace DataTransfer.DTO
{
  // Nomeado por ILocalDePecuariaRepository; nada da biblioteca lê os seus campos.
  public class LocalDePecuariaDTO
  {
  }
}
