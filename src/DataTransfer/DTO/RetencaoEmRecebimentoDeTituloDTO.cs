namespace DataTransfer.DTO
{
  // Nomeado por IMovimentacaoFinanceiraRepository; nada da biblioteca lê os seus campos.
  public class RetencaoEmRecebimentoDeTituloDTO
  {
  }
}
