/*
 * An allocation request with source accounts, each carrying an amount to spread, and destinations,
 * each given a percentage. The request is tied to a reference date, company and crop year, with an
 * optional cost center or business unit, and carries no logic of its own.
 */
using System;
using System.Collections.Generic;

namespace DataTransfer.DTO
{
  public class RateioDTO
  {
    public DateTime DataDeReferencia { get; set; }
    public int IdAnoAgricola { get; set; }
    public int IdEmpresa { get; set; }
    public int? IdCentroDeCustos { get; set; }
    public int? IdUnidadeDeNegocio { get; set; }
    public List<Origem> Origens { get; set; } = new List<Origem>();
    public List<Destino> Destinos { get; set; } = new List<Destino>();

    public class Origem
    {
      public decimal ValorARatear { get; set; }
      public int IdContaContabil { get; set; }
    }

    public class Destino
    {
      public int TipoDeDestino { get; set; }
      public int IdDestino { get; set; }
      public int? IdUnidadeDeNegocio { get; set; }
      public decimal Percentagem { get; set; }
    }
  }
}
