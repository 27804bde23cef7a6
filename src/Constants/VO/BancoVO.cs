/*
 * Holds a bank code and its CNAB payment layout versions, filled in by Constants.Bancos.
 */
namespace Constants.VO
{
  public class BancoVO
  {
    public string Codigo { get; set; }
    public int VersaoDoLayoutDoArquivoDePagamentos { get; set; }
    public int VersaoDoLayoutDoLoteDePagamentos { get; set; }
  }
}
