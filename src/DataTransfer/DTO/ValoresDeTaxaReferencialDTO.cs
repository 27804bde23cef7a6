/*
 * Holds one dated value of a reference rate keyed by IdTaxa; the outer class is only a container.
 */
using System;

namespace DataTransfer.DTO
{
  public class ValoresDeTaxaReferencialDTO
  {
    public class ValorDTO
    {
      public int IdTaxa { get; set; }
      public DateTime DataDeReferencia { get; set; }
      public decimal Valor { get; set; }
    }
  }
}
