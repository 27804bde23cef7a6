/*
 * Input for spreading amounts over livestock destinations: origins give company, cost centre,
 * account and value, and destinations give cost centre, place, optional lot and business unit,
 * plus a percentage.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class RateioPecuarioDTO
  {
    public List<DestinoDTO> Destinos { get; set; } = new List<DestinoDTO>();
    public List<OrigemDTO> Origens { get; set; } = new List<OrigemDTO>();
    public string Metodo { get; set; }
    public int IdAnoAgricola { get; set; }
    public DateTime DataReferencia { get; set; }

    public class OrigemDTO
    {
      public int IdEmpresa { get; set; }
      public decimal ValorARatear { get; set; }
      public int IdCentroDeCusto { get; set; }
      public int IdConta { get; set; }
    }

    public class DestinoDTO
    {
      public int IdCentroDeCusto { get; set; }
      public int IdLocal { get; set; }
      public int? IdLote { get; set; }
      public int? IdUnidadeDeNegocio { get; set; }
      /// <summary>
      /// Nothing here checks that the percentages across destinations add up to any total.
      /// </summary>
      public decimal Percentagem { get; set; }
    }
  }
}
