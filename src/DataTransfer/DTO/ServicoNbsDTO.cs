/*
 * Data shape for an NBS service code, with name, IndOp, a byte timestamp, and the tax situation
 * and class given by Id only.
 */
namespace DataTransfer.DTO
{
  public class ServicoNbsDTO
  {
    public int Id { get; set; }
    public byte[] TimeStamp { get; set; }
    public string Codigo { get; set; }
    public string Nome { get; set; }
    public string IndOp { get; set; }
    public Cadastro SituacaoTributaria { get; set; }
    public Cadastro ClasseTributaria { get; set; }

    public class Cadastro
    {
      public int Id { get; set; }
    }
  }
}
