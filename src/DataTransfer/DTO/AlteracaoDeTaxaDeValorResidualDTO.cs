namespace DataTransfer.DTO
{
  // Nomeado por IItemDeImobilizadoRepository; nada da biblioteca lê os seus campos.
  public class AlteracaoDeTaxaDeValorResidualDTO
  {
  }
}
