/*
 * Input for spreading origin amounts over the destination cost centres by the named Metodo.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class RateioPorCentroDeCustoDTO
  {
    public List<int> IdsCentrosDeCustosDeDestino { get; set; } = new List<int>();
    public string Metodo { get; set; }
    public List<Origem> Origens { get; set; } = new List<Origem>();
    public int IdAnoAgricola { get; set; }
    public DateTime DataReferencia { get; set; }
    /// <summary>
    /// The dictionary allows only one percentage per int key, and nothing here ties its keys to
    /// IdsCentrosDeCustosDeDestino.
    /// </summary>
    public Dictionary<int, decimal> Percentagens { get; set; } = new Dictionary<int, decimal>();

    public class Origem
    {
      public int IdEmpresa { get; set; }
      public decimal ValorARatear { get; set; }
      public int IdCentroDeCusto { get; set; }
      public int IdConta { get; set; }
    }
  }
}
