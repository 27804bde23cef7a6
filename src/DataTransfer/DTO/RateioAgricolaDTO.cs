/*
 * Input for spreading amounts over crop fields: each Origem names a company, cost centre, account
 * and value, and IdsLavouras, which starts empty, lists the destinations.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class RateioAgricolaDTO
  {
    public IEnumerable<int> IdsLavouras { get; set; } = new List<int>();
    public List<Origem> Origens { get; set; } = new List<Origem>();
    public DateTime DataReferencia { get; set; }
    public int? IdEtapaDeProducao { get; set; }
    public int IdAnoAgricola { get; set; }

    public class Origem
    {
      public decimal ValorARatear { get; set; }
      public int IdEmpresa { get; set; }
      public int IdCentroDeCusto { get; set; }
      public int IdConta { get; set; }
    }
  }
}
