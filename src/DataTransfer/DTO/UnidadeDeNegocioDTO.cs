/*
 * A business unit: name, active flag, optional parent unit and a byte-array timestamp.
 */
namespace DataTransfer.DTO
{
  public class UnidadeDeNegocioDTO
  {
    public bool Ativa { get; set; }
    public int? IdUnidadeMae { get; set; }
    public string Nome { get; set; }
    public byte[] TimeStamp { get; set; }
  }
}
