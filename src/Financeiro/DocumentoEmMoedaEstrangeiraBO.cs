/*
 * Holds a foreign-currency document's principal, its initial and final exchange rates and their
 * dates. It derives the document's value in local currency at each rate and the exchange variation
 * between them. Atualiza copies a DTO field by field and then runs Calcula. The three totals are
 * computed only in Calcula, so setting ValorPrincipal or a rate directly leaves them stale until
 * Calcula is called again.
 */
using System;
using DataTransfer.DTO;
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  // Um documento (ordem de compra, título) em moeda estrangeira: o valor na moeda e as taxas de câmbio inicial e final.
  public class DocumentoEmMoedaEstrangeiraBO : BasicBO
  {
    private int idMoeda;
    public int IdMoeda { get => idMoeda; set { if (idMoeda == value) return; idMoeda = value; OnPropertyChanged(PropertyNames.IdMoeda); } }

    private string tipoDeDocumento;
    public string TipoDeDocumento { get => tipoDeDocumento; set { if (tipoDeDocumento == value) return; tipoDeDocumento = value; OnPropertyChanged(PropertyNames.TipoDeDocumento); } }

    private int idDocumento;
    public int IdDocumento { get => idDocumento; set { if (idDocumento == value) return; idDocumento = value; OnPropertyChanged(PropertyNames.IdDocumento); } }

    private DateTime dataDoCambioInicial;
    public DateTime DataDoCambioInicial { get => dataDoCambioInicial; set { if (dataDoCambioInicial == value) return; dataDoCambioInicial = value; OnPropertyChanged(PropertyNames.DataDoCambioInicial); } }

    private decimal taxaDeCambioInicial;
    public decimal TaxaDeCambioInicial { get => taxaDeCambioInicial; set { if (taxaDeCambioInicial == value) return; taxaDeCambioInicial = value; OnPropertyChanged(PropertyNames.TaxaDeCambioInicial); } }

    private DateTime dataDoCambioFinal;
    public DateTime DataDoCambioFinal { get => dataDoCambioFinal; set { if (dataDoCambioFinal == value) return; dataDoCambioFinal = value; OnPropertyChanged(PropertyNames.DataDoCambioFinal); } }

    private decimal taxaDeCambioFinal;
    public decimal TaxaDeCambioFinal { get => taxaDeCambioFinal; set { if (taxaDeCambioFinal == value) return; taxaDeCambioFinal = value; OnPropertyChanged(PropertyNames.TaxaDeCambioFinal); } }

    private decimal valorPrincipal;
    public decimal ValorPrincipal { get => valorPrincipal; set { if (valorPrincipal == value) return; valorPrincipal = value; OnPropertyChanged(PropertyNames.ValorPrincipal); } }

    private int idSituacaoDoCambio;
    public int IdSituacaoDoCambio { get => idSituacaoDoCambio; set { if (idSituacaoDoCambio == value) return; idSituacaoDoCambio = value; OnPropertyChanged(PropertyNames.IdSituacaoDoCambio); } }

    /// <summary>
    /// Written only by Calcula. Unlike the stored properties above, these private setters raise no
    /// change notice.
    /// </summary>
    public decimal ValorTotalAoCambioInicial { get; private set; }

    public decimal ValorTotalAoCambioFinal { get; private set; }

    public decimal ValorDaVariacaoCambialTotal { get; private set; }

    /// <summary>
    /// Goes through each public setter, so a change notice fires for every field whose value
    /// differs. It then recalculates the totals from the new values.
    /// </summary>
    public void Atualiza(DocumentoEmMoedaEstrangeiraDTO documentoDTO)
    {
      IdMoeda = documentoDTO.IdMoeda;
      TipoDeDocumento = documentoDTO.TipoDeDocumento;
      IdDocumento = documentoDTO.IdDocumento;
      DataDoCambioInicial = documentoDTO.DataDoCambioInicial;
      TaxaDeCambioInicial = documentoDTO.TaxaDeCambioInicial;
      DataDoCambioFinal = documentoDTO.DataDoCambioFinal;
      TaxaDeCambioFinal = documentoDTO.TaxaDeCambioFinal;
      ValorPrincipal = documentoDTO.ValorPrincipal;
      IdSituacaoDoCambio = documentoDTO.IdSituacaoDoCambio;
      Calcula();
    }

    // O valor em moeda corrente às taxas inicial e final e a variação cambial entre elas.
    public void Calcula()
    {
      // Example: 1234.56 × 5.1234 = 6325.144704, rounded to 6325.14. At a final rate of 5.2 the
      // total is 6419.712, rounded to 6419.71. Math.Round on decimal rounds a tie to the even
      // digit, so 0.125 becomes 0.12.
      ValorTotalAoCambioInicial = Math.Round(ValorPrincipal * TaxaDeCambioInicial, 2);
      ValorTotalAoCambioFinal = Math.Round(ValorPrincipal * TaxaDeCambioFinal, 2);
      // Taken from the already rounded totals, giving 94.57 in the example above, so it always
      // equals their difference. It is negative when the final rate is lower.
      ValorDaVariacaoCambialTotal = ValorTotalAoCambioFinal - ValorTotalAoCambioInicial;
    }
  }
}
