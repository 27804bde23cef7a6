namespace DataTransfer.DTO
{
  // Nomeado por IMovimentoDeAnimalRepository; nada da biblioteca lê os seus campos.
  public class MovimentosDeAnimalDTO
  {
    public class Item
    {
    }
  }
}
