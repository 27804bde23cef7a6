/*
 * Records one accounting export: the company, when it ran, the period covered, the target system,
 * the entry count and the total value.
 */
using System;

namespace DataTransfer.DTO
{
  public class ExportacaoContabilDTO
  {
    public int IdEmpresa { get; set; }
    public DateTime DataDeRealizacao { get; set; }
    public DateTime DataInicial { get; set; }
    public DateTime DataFinal { get; set; }
    public string SistemaDeContabilidade { get; set; }
    public int NumeroDeLancamentos { get; set; }
    public decimal ValorTotal { get; set; }
  }
}
