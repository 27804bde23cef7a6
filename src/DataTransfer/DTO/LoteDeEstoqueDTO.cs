/*
 * A stock lot: its number, its stock item, an optional expiry date and a byte-array timestamp.
 */
using System;

namespace DataTransfer.DTO
{
  public class LoteDeEstoqueDTO
  {
    public DateTime? DataDeValidade { get; set; }
    public int IdItemDeEstoque { get; set; }
    public string Numero { get; set; }
    public byte[] TimeStamp { get; set; }
  }
}
