/*
 * Holds a receipt's other surcharges and its discounts as decimal amounts. Each setter returns
 * early on an equal value, so only a real change raises a change notice.
 */
using Infra.repositorios.repUtils;

namespace Domain.Financeiro
{
  public class RecebimentoDeTituloBO : BasicBO
  {
    private decimal valorDeOutrosAcrescimos;
    public decimal ValorDeOutrosAcrescimos { get => valorDeOutrosAcrescimos; set { if (valorDeOutrosAcrescimos == value) return; valorDeOutrosAcrescimos = value; OnPropertyChanged(PropertyNames.ValorDeOutrosAcrescimos); } }

    private decimal valorDosDescontos;
    public decimal ValorDosDescontos { get => valorDosDescontos; set { if (valorDosDescontos == value) return; valorDosDescontos = value; OnPropertyChanged(PropertyNames.ValorDosDescontos); } }
  }
}
