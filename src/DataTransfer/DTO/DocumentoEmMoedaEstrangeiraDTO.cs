/*
 * Describes a foreign-currency document: its initial and final exchange dates and rates, its
 * principal value, and a situation id such as the Id 1 of SituacaoDeCambioVO.NaoSeAplica.
 */
using System;

namespace DataTransfer.DTO
{
  public class DocumentoEmMoedaEstrangeiraDTO
  {
    public int IdMoeda { get; set; }
    public string TipoDeDocumento { get; set; }
    public int IdDocumento { get; set; }
    public DateTime DataDoCambioInicial { get; set; }
    public decimal TaxaDeCambioInicial { get; set; }
    public DateTime DataDoCambioFinal { get; set; }
    public decimal TaxaDeCambioFinal { get; set; }
    public decimal ValorPrincipal { get; set; }
    public int IdSituacaoDoCambio { get; set; }
  }
}
