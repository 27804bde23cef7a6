namespace DataTransfer.Proxy
{
  // Nomeado por ILeituraFrotasRepository; nada da biblioteca lê os seus campos.
  public class ExcecaoFrotasProxy
  {
  }
}
